/*
 * Runs a turn-based duel in a Unity scene between the player (the k fields) and one enemy (the d
 * fields), moved forward by UI button clicks. Each player move (attack, spell, potion or the
 * one-time special skill) changes the shared stat fields, locks the move buttons and uses Invoke
 * to run DragonAction five seconds later. DragonAction resolves the enemy's reply and unlocks the
 * buttons unless either side's HP has reached 0. turnCount gates the special skill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FIGHT5 : MonoBehaviour
{
    [Header("General Variables")]
    public Button btnAction;
    public Button btnTryAgain;
    public Button btnSpecialSkill;
    public Button btnFireMagic;
    public Button btnGrassMagic;
    public Button btnWaterMagic;
    public Text txtSelectWeapon;
    public Text txtTurns;
    public Text txtAction;
    public Text txtReaction;
    public Button btnNextScene;

    [Header("Weapon Buttons")]
    public Button btnHpPotion;
    public Button btnMpPotion;
    public Button btnAtkPotion;
    public Button btnBow;
    public Button btnSpear;
    public Button btnSword;

    [Header("MC Stats")]
    public Text txtKnightHP;
    public Text txtKnightMP;
    /// <summary>
    /// Stats are public ints set in the Inspector. Nothing clamps them, so HP can drop below 0 or
    /// rise above its start, and the display shows the raw number.
    /// </summary>
    public int kHP;
    public int kMP;
    public int kAtk;
    public int kDef;
    /// <summary>
    /// kDodge, kCrit, dDodge and dSkill are thresholds against Random.Range(1, 100), which yields
    /// 1–99. A roll at or below the value triggers the dodge, the crit or the enemy's stronger
    /// moves, so 20 means 20 chances in 99.
    /// </summary>
    public int kDodge;
    public int kCrit;

    [Header("ENEMY Stats")]
    public Text txtDragonHP;
    public Text txtDragonMP;
    public int dHP;
    public int dMP;
    public int dAtk;
    public int dDef;
    public int dDodge;
    public int dSkill;

    /// <summary>
    /// Counts player moves: attacks, spells and potions add one, and the special skill does not.
    /// Once it passes 10, the special skill button is revealed.
    /// </summary>
    private int turnCount = 0;
    private bool specialSkillUsed = false;
    /// <summary>
    /// Defaults to "Excalibur", so attacks made before any weapon pick get the 800 bonus. A value
    /// matching no case label in CalculateWeaponDamage adds nothing.
    /// </summary>
    private string currentWeapon = "Excalibur";

    void Start()
    {
        btnTryAgain.onClick.AddListener(() => ReloadScene());
        btnNextScene.onClick.AddListener(() => LoadNextScene());
        btnBow.onClick.AddListener(() => SelectWeapon("Bow"));
        btnSpear.onClick.AddListener(() => SelectWeapon("Spear"));
        btnSword.onClick.AddListener(() => SelectWeapon("Excalibur"));

        btnHpPotion.onClick.AddListener(() => UseHpPotion());
        btnMpPotion.onClick.AddListener(() => UseMpPotion());
        btnAtkPotion.onClick.AddListener(() => UseAtkPotion());
        btnSpecialSkill.onClick.AddListener(() => UseSpecialSkill());
        btnFireMagic.onClick.AddListener(() => UseMagicSkill("Fire"));
        btnGrassMagic.onClick.AddListener(() => UseMagicSkill("Grass"));
        btnWaterMagic.onClick.AddListener(() => UseMagicSkill("Water"));

        btnSpecialSkill.gameObject.SetActive(false);
        btnTryAgain.gameObject.SetActive(false);
        btnNextScene.gameObject.SetActive(false);

        UpdateHPIndicators();
        UpdateMPIndicators();
    }

    /// <summary>
    /// Picking a weapon costs no turn and locks nothing, so it can change any number of times, even
    /// while the enemy reply is pending.
    /// </summary>
    void SelectWeapon(string weapon)
    {
        currentWeapon = weapon;
        txtSelectWeapon.text = "Selected weapon: " + weapon;
    }

    /// <summary>
    /// Every spell costs 1 MP. With kMP at 0 the else branch only reports the shortfall, but
    /// SkipTurn still runs, so the turn is spent and the enemy answers.
    /// </summary>
    void UseMagicSkill(string magic)
    {
        if (magic == "Fire" && kMP >= 1)
        {
            dHP -= 300;
            kMP--;
            txtAction.text = "Pedro casts Fire magic dealing 300 damage.";
            txtReaction.text = "Boarman HP is " + dHP;
        }
        else if (magic == "Grass" && kMP >= 1)
        {
            kHP += 100;
            kMP--;
            txtAction.text = "Pedro casts Grass magic and recovers 100 HP.";
            txtReaction.text = "Pedro's Current HP is " + kHP;
        }
        else if (magic == "Water" && kMP >= 1)
        {
            // The +100 lasts for the rest of the fight and stacks on repeated casts, reducing the
            // enemy's basic and triple hits in DragonAction.
            kDef += 100;
            kMP--;
            txtAction.text = "Pedro casts Water magic and gains  defense.";
            txtReaction.text = "Pedro's Current Defense is " + kDef;
        }
        else
        {
            txtAction.text = "Not enough MP to cast the selected magic.";
            txtReaction.text = "Pedro's MP is " + kMP;
        }

        UpdateButtonsInteractable(false);
        UpdateHPIndicators();
        UpdateMPIndicators();
        SkipTurn();
    }


    /// <summary>
    /// Usable once: deactivating the GameObject hides the button rather than greying it out. There
    /// is no HP cap, so 200 is added on top of any current value.
    /// </summary>
    void UseHpPotion()
    {
        kHP += 200;
        txtAction.text = "Pedro uses an HP potion and recovers 200 HP.";
        txtReaction.text = "Pedro's Current HP is " + kHP;
        btnHpPotion.gameObject.SetActive(false);
        UpdateHPIndicators();
        SkipTurn();
    }

    void UseMpPotion()
    {

        kMP += 10;
        txtAction.text = "Pedro uses an MP potion and recovers 10 MP.";
        txtReaction.text = "Pedro's Current MP is " + kMP;
        btnMpPotion.gameObject.SetActive(false); // Disable the potion after use
        UpdateMPIndicators();
        SkipTurn();
    }

    void UpdateMPIndicators()
    {
        txtKnightMP.text = "MP: " + kMP;
        txtDragonMP.text = "MP: " + dMP;
    }

    void UseAtkPotion()
    {
        kAtk += 100;
        txtAction.text = "Pedro uses an Attack potion and gains 100 attack.";
        txtReaction.text = "Pedro's Current Attack is " + kAtk;
        btnAtkPotion.gameObject.SetActive(false);
        SkipTurn();
    }
    
    void UseSmokeBomb()
    {
        txtAction.text = "Pedro uses a Smoke Bomb, reducing the Boarman accuracy!";
        txtReaction.text = "Boarman hit chance is reduced by 30% for a while.";
        SkipTurn();
    }
    
    /// <summary>
    /// Does nothing unless more than ten moves have passed and it is unused. It deals a flat 1000,
    /// leaves turnCount alone, bypasses SkipTurn and schedules the enemy reply itself.
    /// </summary>
    void UseSpecialSkill()
    {
        if (turnCount > 10 && !specialSkillUsed)
        {
            specialSkillUsed = true;
            dHP -= 1000;
            txtAction.text = "Pedro uses his FULL POWER TO DEAL A LOT OF DAMAGE.. UGGHH!!";
            txtReaction.text = "Boarman HP is " + dHP;
            UpdateButtonsInteractable(false);
            UpdateHPIndicators();
            Invoke("DragonAction", 5f);
        }
    }

    /// <summary>
    /// Shared ending for spells and potions. It counts the move, locks the buttons, updates the
    /// energy text up to move 10 and reveals the special skill from move 11. On move 11 the text
    /// still reads 10 and the button appears.
    /// </summary>
    void SkipTurn()
    {
        turnCount++;
        UpdateButtonsInteractable(false);


        if (turnCount <= 10)
        {
            txtTurns.text = "Pedro's energy is piling up.... \nTurns taken: " + turnCount;
        }
        else if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        Invoke("DragonAction", 5f);
    }

    /// <summary>
    /// Weapon attack, with the same move counting and special-skill reveal as SkipTurn written
    /// inline. The enemy dodges on rolls 1..dDodge; otherwise a second roll decides between a
    /// normal and a tripled CalculateWeaponDamage hit.
    /// </summary>
    public void BtnKnightAction()
    {
        turnCount++;
        UpdateButtonsInteractable(false);

        if (Random.Range(1, 100) > dDodge)
        {
            int critChance = Random.Range(1, 100);
            int damage = CalculateWeaponDamage();

            if (critChance > kCrit)
            {
                dHP -= damage;
                txtAction.text = "Pedro attacks with " + currentWeapon + " dealing " + damage + " damage.";
                txtReaction.text = "Boarman Current HP is " + dHP;
            }
            else
            {
                // Triples a value that already had dDef removed. For example, kAtk 100 with Spear
                // and dDef 20 gives 134, and the crit gives 134*3 = 402.
                damage = damage * 3;
                dHP -= damage;
                txtAction.text = "Pedro uses a special skill with " + currentWeapon + " dealing " + damage + " damage.";
                txtReaction.text = "Boarman HP is " + dHP;
            }
        }
        else
        {
            txtAction.text = "Pedro misses his attack.";
            txtReaction.text = "Boarman HP is " + dHP;
        }

        if (turnCount <= 10)
        {
            txtTurns.text = "Pedro's energy is piling up.... \nTurns taken: " + turnCount;
        }
        else if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        UpdateHPIndicators();
        Invoke("DragonAction", 5f);
    }

    /// <summary>
    /// Flat bonus per weapon name, minus dDef, never below 0. Bow and Spear differ by 1, and any
    /// other name adds nothing.
    /// </summary>
    int CalculateWeaponDamage()
    {
        // Example: kAtk 100 with Excalibur against dDef 20 gives 100 + 800 - 20 = 880.
        int damage = kAtk;

        switch (currentWeapon)
        {
            case "Bow":
                damage += 53;
                break;
            case "Spear":
                damage += 54;
                break;
            case "Excalibur":
                damage += 800;
                break;
        }

        return Mathf.Max(damage - dDef, 0);
    }
    /// <summary>
    /// Runs after the Invoke delay, so it sees every change made by the player's move. A dHP at or
    /// below 0 ends the fight and shows the next-scene button; otherwise the enemy acts. Only this
    /// method re-enables the move buttons.
    /// </summary>
    void DragonAction()
    {
        if (dHP <= 0)
        {
            txtAction.text = "Boarman is defeated.";
            txtReaction.text = "Pedro won";
            btnNextScene.gameObject.SetActive(true);
            UpdateButtonsInteractable(false);
        }
        else
        {
            if (dHP > 0)
            {
                if (Random.Range(1, 100) > kDodge)
                {
                    // One roll against dSkill picks the move. With dSkill 50, rolls 51–99 give a
                    // basic hit, 21–50 a triple hit and 1–20 set kHP to 0. With dSkill at 30 or
                    // below, the last branch cannot be reached.
                    int randomEnemyMove = Random.Range(1, 100);

                    if (randomEnemyMove > dSkill)
                    {
                        // Once kDef exceeds dAtk, for example after Water magic adds 100, dmg is 0.
                        int dmg = Mathf.Max(dAtk - kDef, 0);
                        kHP -= dmg;
                        txtAction.text = "Boarman uses his basic attack dealing " + dmg + " damage.";
                        txtReaction.text = "Pedro's Current HP is " + kHP;
                    }
                    else if (randomEnemyMove > dSkill - 30)
                    {
                        int dmg = Mathf.Max(dAtk - kDef, 0);
                        kHP -= dmg * 3;
                        txtAction.text = "Boarman uses both hands, dealing a critical " + (dmg * 3) + " damage!";
                        txtReaction.text = "Pedro's Current HP is " + kHP;
                    }
                    else
                    {
                        kHP = 0;
                        txtAction.text = "Boarman swings with his FULL FORCE.";
                        txtReaction.text = "Pedro is dead. Current HP is " + kHP;
                    }
                }
                else
                {
                    txtAction.text = "Boarman misses his attack.";
                    txtReaction.text = "Pedro's HP is " + kHP;
                }

                UpdateButtonsInteractable(true);
            }

            // Decided after the enemy move and overrides the unlock above: a fallen player keeps
            // the buttons locked and gets the try-again button, which reloads the scene.
            if (kHP <= 0)
            {
                btnTryAgain.gameObject.SetActive(true);
                UpdateButtonsInteractable(false);
            }
            else
            {
                UpdateButtonsInteractable(true);
            }

            UpdateHPIndicators();

        }
    }

    void UpdateHPIndicators()
    {
        txtKnightHP.text = "HP: " + kHP;
        txtDragonHP.text = "HP: " + dHP;
    }

    /// <summary>
    /// Weapon buttons are not touched, so the weapon choice stays open. The special skill also
    /// needs to be unused with turnCount above 5, though it only becomes visible after move 10.
    /// </summary>
    void UpdateButtonsInteractable(bool interactable)
    {
        btnAction.interactable = interactable;
        btnHpPotion.interactable = interactable;
        btnMpPotion.interactable = interactable;
        btnAtkPotion.interactable = interactable;
        btnFireMagic.interactable = interactable;
        btnGrassMagic.interactable = interactable;
        btnWaterMagic.interactable = interactable;
        btnSpecialSkill.interactable = interactable && !specialSkillUsed && turnCount > 5;

    }

    /// <summary>
    /// Runs every frame, so the buttons are locked again within a frame of either HP reaching 0,
    /// whatever enabled them.
    /// </summary>
    void Update()
    {
        // Check if any of the stats reach 0, if so, disable the buttons
        if (dHP <= 0 || kHP <= 0)
        {
            UpdateButtonsInteractable(false);
        }
    }

    void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// LoadScene finds the scene by name, so that scene must be included in the build.
    /// </summary>
    void LoadNextScene()
    {
        SceneManager.LoadScene("Forest_ORC_DEFEAT");
    }
}
