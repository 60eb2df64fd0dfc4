/*
 * Runs a button-driven, turn-based duel in a Unity scene between the player (k fields) and an
 * enemy (d fields). Each player move changes the shared stat fields, locks the move buttons and
 * uses Invoke to run DragonAction two seconds later. DragonAction lets a weakened enemy restore HP
 * and gain attack, then rolls among a double hit, three spells that cost MP and a move that leaves
 * the player at 1 HP. It then unlocks the buttons unless the player is down. turnCount gates a
 * special skill that trades the player's HP for 1000 damage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FIGHT6 : MonoBehaviour
{
    [Header("General Variables")]
    public Button btnAction;
    public Button btnTryAgain;
    public Button btnSpecialSkill;
    public Button btnFireMagic;
    public Button btnGrassMagic;
    public Button btnWaterMagic;
    /// <summary>
    /// Filled and activated by DragonAction when the enemy's HP drops below 300. It is not hidden
    /// again afterwards.
    /// </summary>
    public Text txtEnemy;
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
    public int kHP;
    public int kMP;
    public int kAtk;
    public int kDef;
    /// <summary>
    /// kDodge is tested against Random.Range(1, 101) in DragonAction, giving 1–100, while dDodge
    /// and kCrit face Random.Range(1, 100), giving 1–99. A roll at or below the value triggers the
    /// dodge or the crit.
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
    /// Attacks, spells and potions add one and the special skill does not. Past 10, it reveals the
    /// special skill button.
    /// </summary>
    private int turnCount = 0;
    private bool specialSkillUsed = false;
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

    void SelectWeapon(string weapon)
    {
        currentWeapon = weapon;
        txtSelectWeapon.text = "Selected weapon: " + weapon;
    }

    /// <summary>
    /// Each spell costs 1 MP. Fire deals a flat 300 regardless of dDef, Grass heals 300, and Water
    /// adds 100 kDef that stacks. With no MP, the turn is still spent through SkipTurn.
    /// </summary>
    void UseMagicSkill(string magic)
    {
        if (magic == "Fire" && kMP >= 1)
        {
            dHP -= 300;
            kMP--;
            txtAction.text = "Pedro casts Fire magic dealing 300 damage.";
            txtReaction.text = "Caco Demon's HP is " + dHP;
        }
        else if (magic == "Grass" && kMP >= 1)
        {
            kHP += 300;
            kMP--;
            txtAction.text = "Pedro casts Grass magic and recovers 300 HP.";
            txtReaction.text = "Pedro's Current HP is " + kHP;
        }
        else if (magic == "Water" && kMP >= 1)
        {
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

        // Locks the action, potion and magic buttons during the enemy delay.
        UpdateButtonsInteractable(false);
        UpdateHPIndicators();
        UpdateMPIndicators();
        SkipTurn();
    }


    /// <summary>
    /// Usable once, since its GameObject is deactivated. It adds 500 with no cap on kHP.
    /// </summary>
    void UseHpPotion()
    {
        kHP += 500;
        txtAction.text = "Pedro uses an HP potion and recovers 500 HP.";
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
        kAtk += 150;
        txtAction.text = "Pedro uses an Attack potion and gains 150 attack.";
        txtReaction.text = "Pedro's Current Attack is " + kAtk;
        btnAtkPotion.gameObject.SetActive(false);
        SkipTurn();
    }

    /// <summary>
    /// Needs more than ten moves and no earlier use. It deals a flat 1000 but sets kHP to 1
    /// whatever it was, and the enemy answers 2 seconds later unless dHP is now 0 or below. A
    /// double hit with dAtk 200 and kDef 100 then takes 200 and leaves kHP at -199.
    /// </summary>
    void UseSpecialSkill()
    {
        if (turnCount > 10 && !specialSkillUsed)
        {
            specialSkillUsed = true;
            dHP -= 1000;
            kHP = 1;
            txtAction.text = "Pedro uses his FULL POWER TO DEAL A LOT OF DAMAGE.. UGGHH!!";
            txtReaction.text = "Caco Demon's HP is " + dHP + "\nPedro's HP is now 1.";
            UpdateButtonsInteractable(false);
            UpdateHPIndicators();
            Invoke("DragonAction", 2f);
        }
    }

    /// <summary>
    /// Shared ending for spells and potions. It counts the move, locks the buttons, updates the
    /// count text up to move 10, reveals the special skill from move 11 and schedules DragonAction
    /// by method name 2 seconds later.
    /// </summary>
    void SkipTurn()
    {
        turnCount++;
        UpdateButtonsInteractable(false);

        if (turnCount <= 10)
        {
            txtTurns.text = "Pedro's energy is piling up....Turns taken: " + turnCount;
        }
        else if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        Invoke("DragonAction", 2f);
    }

    /// <summary>
    /// Weapon attack. It writes the move count to txtTurns on every call, also past 10, and reveals
    /// the special skill from move 11. The enemy dodges on rolls 1..dDodge; otherwise kCrit decides
    /// between a normal and a tripled hit.
    /// </summary>
    public void BtnKnightAction()
    {
        turnCount++;
        UpdateButtonsInteractable(false);

        txtTurns.text = "Pedro's energy is piling up....Turns taken: " + turnCount;

        if (Random.Range(1, 100) > dDodge)
        {
            int critChance = Random.Range(1, 100);
            int damage = CalculateWeaponDamage();

            if (critChance > kCrit)
            {
                dHP -= damage;
                txtAction.text = "Pedro attacks with " + currentWeapon + " dealing " + damage + " damage.";
                txtReaction.text = "Caco Demon's Current HP is " + dHP;
                txtTurns.text = "Pedro's energy is piling up..Turns taken: " + turnCount;
            }
            else
            {
                // damage already has dDef subtracted, so the crit only triples it. For
                // example, kAtk 100 with Bow and dDef 50 gives 256 normally, and 256*3 = 768 on a
                // crit.
                damage = damage * 3;
                dHP -= damage;
                txtAction.text = "Pedro uses a special skill with " + currentWeapon + " dealing " + damage + " damage.";
                txtReaction.text = "Caco Demon's HP is " + dHP;
            }
        }
        else
        {
            txtAction.text = "Pedro misses his attack.";
            txtReaction.text = "Caco Demon's HP is " + dHP;
        }

        if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        UpdateHPIndicators();
        Invoke("DragonAction", 2f);
    }

    /// <summary>
    /// The result is kAtk plus a flat weapon bonus minus dDef, at least 0. An unmatched weapon name
    /// adds nothing.
    /// </summary>
    int CalculateWeaponDamage()
    {
        // Example: kAtk 100 with Spear against dDef 50 gives 100 + 205 - 50 = 255.
        int damage = kAtk;

        switch (currentWeapon)
        {
            case "Bow":
                damage += 206;
                break;
            case "Spear":
                damage += 205;
                break;
            case "Excalibur":
                damage += 500;
                break;
        }

        return Mathf.Max(damage - dDef, 0);
    }

    /// <summary>
    /// Gates only the enemy's three spells. With dMP at 0, every roll of 51–100 in DragonAction
    /// reaches the final else, so the enemy sets kHP to 1 instead of casting.
    /// </summary>
    bool CanUseMagic()
    {
        // Check if Caco Demon has enough MP to use magic
        return dMP > 0;
    }

    /// <summary>
    /// A dHP at or below 0 is a win. Otherwise the enemy may restore HP, then attacks, and the
    /// buttons unlock unless kHP is at or below 0.
    /// </summary>
    void DragonAction()
    {
        if (dHP <= 0)
        {
            txtAction.text = "Caco Demon's is defeated.";
            txtReaction.text = "Pedro won";
            btnNextScene.gameObject.SetActive(true);
            UpdateButtonsInteractable(false);
        }
        else
        {
            // Runs on each enemy turn before the attack roll. Whenever a player move leaves dHP
            // between 1 and 299, the enemy regains 300 and gains 150 attack, stacking each time:
            // dHP 120 and dAtk 200 become 420 and 350. A win needs dHP at 0 or below when
            // DragonAction starts.
            if (dHP < 300)
            {
                dHP += 300;
                dAtk += 150;
                txtEnemy.text = "Caco Demon's feels turned on, her sex drive improved drastically.";
                txtEnemy.gameObject.SetActive(true);
            }

            if (Random.Range(1, 101) > kDodge)
            {

                // Rolls 1–100 map as follows: 1–50 gives two hits of dAtk - kDef, 51–80 Fire for
                // 400, 81–90 Water for 300, 91–95 Grass healing the enemy 200, and 96–100 sets kHP
                // to 1. Spell damage is not reduced by kDef.
                int randomAction = Random.Range(1, 101);
                if (randomAction <= 50) // 50% chance for normal attack
                {
                    int attackDamage = Mathf.Max(dAtk - kDef, 0);
                    // Pedro takes two hits of dAtk, each less his defense.
                    kHP -= attackDamage * 2;
                    txtAction.text = "Caco Demon's consecutively attacks Pedro with its claws, dealing " + attackDamage * 2 + " damage.";
                    txtReaction.text = "Pedro's Current HP is " + kHP;
                }
                else if (randomAction <= 80 && CanUseMagic()) // Fire magic
                {
                    int fireMagicDamage = 400;
                    kHP -= fireMagicDamage;
                    txtAction.text = "Caco Demon's casts Fire magic, dealing " + fireMagicDamage + " damage to Pedro.";
                    txtReaction.text = "Pedro's Current HP is " + kHP;
                    dMP--; // Deduct 1 MP for using magic
                }
                else if (randomAction <= 90 && CanUseMagic()) // Water magic
                {
                    int waterMagicDamage = 300;
                    kHP -= waterMagicDamage;
                    txtAction.text = "Caco Demon's casts Water magic, dealing " + waterMagicDamage + " damage to Pedro.";
                    txtReaction.text = "Pedro's Current HP is " + kHP;
                    dMP--; // Deduct 1 MP for using magic
                }
                else if (randomAction <= 95 && CanUseMagic()) // Grass magic
                {
                    int grassMagicHealing = 200;
                    dHP += grassMagicHealing;
                    txtAction.text = "Caco Demon's casts Grass magic, healing itself for " + grassMagicHealing + " HP.";
                    txtReaction.text = "Caco Demon's Current HP is " + dHP;
                    dMP--; // Deduct 1 MP for using magic
                }
                else
                {
                    // Sets rather than subtracts. This move cannot take kHP to 0 by itself, and it
                    // removes any HP above 1, including potion gains.
                    kHP = 1;
                    txtAction.text = "Caco Demon's used her special skill Eternal Sleep.";
                    txtReaction.text = "Pedro almost died. Current HP is " + kHP;
                }
            }

            else
            {
                txtAction.text = "Caco Demon's attack misses Pedro.";
                txtReaction.text = "Pedro's HP is " + kHP;
            }

            // A fallen player keeps the buttons locked and gets the try-again button, which
            // reloads the scene.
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
    /// Weapon buttons are not touched. The special skill also needs to be unused with turnCount
    /// above 5, though it only becomes visible after move 10.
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

    void LoadNextScene()
    {
        SceneManager.LoadScene("Cave_CACODEATH");
    }
}
