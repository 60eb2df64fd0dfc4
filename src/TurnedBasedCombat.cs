/*
 * Runs a turn-based fight between knight stats (k fields) and enemy stats (d fields), driven by UI
 * buttons. Each player action changes stats and text, locks the action buttons and uses Invoke to
 * run DragonAction two seconds later. DragonAction makes the enemy's move, then unlocks the
 * buttons or shows try again or the next-scene button. Chances compare a 1..99 roll against the
 * dodge, crit and skill fields. After more than 10 counted turns, a one-time special skill button
 * appears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TurnedBasedCombat : MonoBehaviour
{
    [Header("General Variables")]
    public Button btnAction;
    public Button btnTryAgain;
    public Button btnHpPotion;
    public Button btnMpPotion;
    public Button btnAtkPotion;
    public Button btnSmokeBomb;
    public Button btnSpecialSkill;
    public Button btnFireMagic; // Fire Magic button
    public Button btnGrassMagic; // Grass Magic button
    public Button btnWaterMagic; // Water Magic button
    public Text txtSelectWeapon;
    public Text txtTurns;
    public Text txtAction;
    public Text txtReaction;
    public Button btnNextScene;

    [Header("Weapon Buttons")]
    public Button btnBow;
    public Button btnSpear;
    public Button btnSword;
    /// <summary>
    /// Compared as an exact string in CalculateWeaponDamage; the default gives the Sword bonus.
    /// </summary>
    private string currentWeapon = "Sword";

    [Header("MC Stats")]
    public Text txtKnightHP;
    public Text txtKnightMP;
    public int kHP;
    public int kMP;
    public int kAtk;
    public int kDef;
    /// <summary>
    /// The enemy's attack lands only when its 1..99 roll exceeds this, so 30 means the knight
    /// dodges on rolls 1 to 30.
    /// </summary>
    public int kDodge;
    /// <summary>
    /// A roll of 1..kCrit triples damage in BtnKnightAction; 0 never crits and 99 or more always
    /// does.
    /// </summary>
    public int kCrit;

    [Header("ENEMY Stats")]
    public Text txtDragonHP;
    public Text txtDragonMP;
    public int dHP;
    public int dMP;
    public int dAtk;
    public int dDef;
    /// <summary>
    /// The knight's attack misses on a roll of 1..dDodge.
    /// </summary>
    public int dDodge;
    /// <summary>
    /// After the enemy's attack passes the dodge check, a roll of 1..dSkill casts the spell that
    /// sets kHP to 0.
    /// </summary>
    public int dSkill;

    /// <summary>
    /// Counts player turns: every weapon attack and every action going through SkipTurn adds one,
    /// while the special skill adds none.
    /// </summary>
    private int turnCount = 0;
    private bool specialSkillUsed = false;

    /// <summary>
    /// Hooks button clicks to actions and hides the buttons that appear only later in the fight.
    /// </summary>
    private void Start()
    {
        btnTryAgain.onClick.AddListener(() => ReloadScene());
        btnNextScene.onClick.AddListener(() => LoadNextScene());

        btnBow.onClick.AddListener(() => SelectWeapon("Bow"));
        btnSpear.onClick.AddListener(() => SelectWeapon("Spear"));
        btnSword.onClick.AddListener(() => SelectWeapon("Sword"));

        btnHpPotion.onClick.AddListener(() => UseHpPotion());
        btnMpPotion.onClick.AddListener(() => UseMpPotion());
        btnAtkPotion.onClick.AddListener(() => UseAtkPotion());
        btnSmokeBomb.onClick.AddListener(() => UseSmokeBomb());
        btnSpecialSkill.onClick.AddListener(() => UseSpecialSkill());

        btnFireMagic.onClick.AddListener(() => UseMagicSkill("Fire")); // Fire Magic
        btnGrassMagic.onClick.AddListener(() => UseMagicSkill("Grass")); // Grass Magic
        btnWaterMagic.onClick.AddListener(() => UseMagicSkill("Water")); // Water Magic

        // Revealed by SkipTurn or BtnKnightAction once more than 10 turns have passed.
        btnSpecialSkill.gameObject.SetActive(false); // Hide special skill button initially
        btnTryAgain.gameObject.SetActive(false);
        btnNextScene.gameObject.SetActive(false);

        // Shows the Inspector starting values before the first turn.
        UpdateHPIndicators();
        UpdateMPIndicators();
    }

    /// <summary>
    /// Changing weapon costs no turn, and these buttons stay usable while the enemy's reply is
    /// pending.
    /// </summary>
    private void SelectWeapon(string weapon)
    {
        currentWeapon = weapon;
        txtSelectWeapon.text = "Selected weapon: " + weapon;
    }

    // Update MP indicators
    private void UpdateMPIndicators()
    {
        txtKnightMP.text = "MP: " + kMP.ToString();
        txtDragonMP.text = "MP: " + dMP.ToString();
    }

    private void UseMagicSkill(string magic)
    {
        // Fire ignores dDef: 300 is subtracted straight from dHP, unlike weapon attacks.
        if (magic == "Fire" && kMP >= 1) // Deals 300 damage (use 1 MP)
        {
            dHP -= 300;
            kMP -= 1;
            txtAction.text = "Ice King casts Fire magic dealing 300 damage.";
            txtReaction.text = "Lich King's HP is " + dHP.ToString();
            
        }
        else if (magic == "Grass" && kMP >= 1) // Gain +100 hp (use 1 MP)
        {
            kHP += 100;
            kMP -= 1;
            txtAction.text = "Ice King casts Grass magic and recovers 100 HP.";
            txtReaction.text = "Ice King's Current HP is " + kHP.ToString();
        }
        else if (magic == "Water" && kMP >= 1) // Gain +100 Defense (use 1 MP)
        {
            // Stacks with each cast, so two casts from kDef 20 give 220.
            kDef += 100;
            kMP -= 1;
            txtAction.text = "Ice King casts Water magic and gains  defense.";
            txtReaction.text = "Ice King's Current Defense is " + kDef.ToString();
        }
        else
        {
            // Reached with 0 MP or with any name other than Fire, Grass or Water.
            txtAction.text = "Not enough MP to cast the selected magic.";
            txtReaction.text = "Ice King's MP is " + kMP.ToString();
        }

        UpdateButtonsInteractable(false);
        UpdateHPIndicators();
        UpdateMPIndicators();
        // Even a failed cast ends the turn and triggers the enemy's reply.
        SkipTurn();
    }

    private void UseHpPotion()
    {
        // HP has no cap, so the potion can push kHP above its starting value.
        kHP += 200;
        txtAction.text = "Ice King uses an HP potion and recovers 200 HP.";
        txtReaction.text = "Ice King's Current HP is " + kHP.ToString();
        btnHpPotion.gameObject.SetActive(false); // One-time use
        UpdateHPIndicators();
        SkipTurn();
    }

    private void UseMpPotion()
    {
        kMP += 10;
        txtAction.text = "Ice King uses an MP potion and recovers 10 MP.";
        txtReaction.text = "Ice King's Current MP is " + kMP.ToString();
        btnMpPotion.gameObject.SetActive(false); // One-time use
        UpdateMPIndicators();
        SkipTurn();
    }

    private void UseAtkPotion()
    {
        // Feeds CalculateWeaponDamage: kAtk 50 becomes 150, so a Sword hit against dDef 30 rises
        // from 120 to 220.
        kAtk += 100;
        txtAction.text = "Ice King uses an Attack potion and gains 100 attack.";
        txtReaction.text = "Ice King's Current Attack is " + kAtk.ToString();
        btnAtkPotion.gameObject.SetActive(false); // One-time use
        SkipTurn();
    }

    private void UseSmokeBomb()
    {
        txtAction.text = "Ice King uses a Smoke Bomb, reducing the Lich King's accuracy!";
        txtReaction.text = "Lich King's hit chance is reduced by 30% for a while.";
        btnSmokeBomb.gameObject.SetActive(false); // One-time use
        // Like the potions, the bomb spends a turn through SkipTurn.
        SkipTurn();
    }

    private void UseSpecialSkill()
    {
        // Needs more than 10 turns and works once. Unlike the other actions, it does not count a
        // turn, but the enemy still replies.
        if (turnCount > 10 && !specialSkillUsed)
        {
            specialSkillUsed = true;
            // Flat 1000 regardless of dDef; with dHP 800 this leaves -200, and DragonAction then
            // announces the win.
            dHP -= 1000; // One-hit kill
            txtAction.text = "Ice King uses his ultimate power to defeat the Lich King in one hit!";
            txtReaction.text = "Lich King's HP is " + dHP.ToString();
            UpdateButtonsInteractable(false);
            UpdateHPIndicators();
            // Invoke finds DragonAction by its name string, so renaming that method means changing
            // every one of these strings too.
            Invoke("DragonAction", 2);
        }
    }

    /// <summary>
    /// Shared tail of magic, potions and the smoke bomb. It counts the turn, locks the actions,
    /// updates the turn text or reveals the special skill, and schedules the enemy's reply in two
    /// seconds.
    /// </summary>
    private void SkipTurn()
    {
        turnCount++;
        UpdateButtonsInteractable(false);

        // The counter text stops updating after turn 10; from turn 11 on, the special button is
        // shown instead.
        if (turnCount <= 10)
        {
            txtTurns.text = "Ice King's energy is piling up.... \nTurns taken: " + turnCount.ToString();
        }
        else if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        Invoke("DragonAction", 2);
    }

    public void BtnKnightAction()
    {
        turnCount++;
        UpdateButtonsInteractable(false);

        // Integer Random.Range excludes the upper bound, so rolls are 1..99; with dDodge 20, rolls
        // 21..99 hit, 79 of 99.
        int dragonDodge = Random.Range(1, 100);

        if (dragonDodge > dDodge)
        {
            int kRndCrit = Random.Range(1, 100);
            int damage = CalculateWeaponDamage();

            // A roll above kCrit is a normal hit; rolls 1..kCrit fall to the critical branch.
            if (kRndCrit > kCrit)
            {
                dHP -= damage;
                txtAction.text = "Ice King attacks with " + currentWeapon + " dealing " + damage.ToString() + " damage.";
                txtReaction.text = "Lich King's Current HP is " + dHP.ToString();
            }
            else
            {
                // damage already had dDef subtracted. Example: kAtk 50, Sword and dDef 30 give 120
                // on a normal hit and 120 * 3 = 360 on a crit.
                damage = damage * 3;
                dHP -= damage;
                txtAction.text = "Ice King uses a special skill with " + currentWeapon + " dealing " + damage.ToString() + " damage.";
                txtReaction.text = "Lich King's HP is " + dHP.ToString();
            }
        }
        else
        {
            txtAction.text = "Ice King misses his attack.";
            txtReaction.text = "Lich King's HP is " + dHP.ToString();
        }

        if (turnCount <= 10)
        {
            // Appended after the action result, so both lines show together.
            txtReaction.text += "\nIce King's energy is piling up...";
        }
        else if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        UpdateHPIndicators();
        Invoke("DragonAction", 2);
    }

    /// <summary>
    /// Attack plus weapon bonus, minus enemy defense, and never below 0. An unknown weapon name adds
    /// no bonus.
    /// Example: kAtk 50, Spear and dDef 30 give 130.
    /// </summary>
    private int CalculateWeaponDamage()
    {
        int damage = kAtk;

        switch (currentWeapon)
        {
            case "Bow":
                damage += 70;
                break;
            case "Spear":
                damage += 110;
                break;
            case "Sword":
                damage += 100;
                break;
        }

        return Mathf.Max(damage - dDef, 0);
    }

    /// <summary>
    /// Runs two seconds after each player action. While the enemy lives, it rolls to hit, then
    /// rolls for the death spell, and re-enables actions. Otherwise it reports the win and shows
    /// the next-scene button.
    /// </summary>
    private void DragonAction()
    {
        if (dHP > 0)
        {
            int knightDodge = Random.Range(1, 100);

            if (knightDodge > kDodge)
            {
                int dRndSkill = Random.Range(1, 100);

                if (dRndSkill > dSkill)
                {
                    // Water magic's +100 defense lowers every later normal hit, down to 0.
                    int damage = Mathf.Max(dAtk - kDef, 0);
                    kHP -= damage;
                    txtAction.text = "Lich King casts a normal spell dealing " + damage.ToString() + " damage.";
                    txtReaction.text = "Ice King's Current HP is " + kHP.ToString();
                }
                else
                {
                    // The death spell ignores kDef and any HP gained from potions or Grass magic.
                    kHP = 0;
                    txtAction.text = "Lich King casts DEATH spell.";
                    txtReaction.text = "Ice King is dead. Current HP is " + kHP.ToString();
                }
            }
            else
            {
                txtAction.text = "Lich King's misses his attack.";
                txtReaction.text = "Ice King's HP is " + kHP.ToString();
            }

            UpdateButtonsInteractable(true);
        }
        else
        {
            txtAction.text = "Lich King is defeated.";
            txtReaction.text = "Ice King won";
            // The win shows only btnNextScene; actions stay locked by Update while dHP is 0 or
            // less.
            btnNextScene.gameObject.SetActive(true);

        }

        // Checked after either branch, so a death spell or lethal hit shows try again and
        // overrides the re-enable above.
        if (kHP <= 0)
        {
            btnTryAgain.gameObject.SetActive(true);
            UpdateButtonsInteractable(false);
        }
        else
        {
            // Also runs after a win, but Update disables the buttons again every frame while dHP
            // is 0 or less.
            UpdateButtonsInteractable(true);
        }

        UpdateHPIndicators();
    }


    private void UpdateHPIndicators()
    {
        txtKnightHP.text = "HP: " + kHP.ToString();
        txtDragonHP.text = "HP: " + dHP.ToString();
    }

    /// <summary>
    /// Sets all action buttons at once. The special button also needs an unused skill and turnCount
    /// above 5, though it is only revealed after 10 turns, and UseSpecialSkill itself checks for
    /// more than 10.
    /// </summary>
    private void UpdateButtonsInteractable(bool interactable)
    {
        btnAction.interactable = interactable;
        btnHpPotion.interactable = interactable;
        btnMpPotion.interactable = interactable;
        btnAtkPotion.interactable = interactable;
        btnSmokeBomb.interactable = interactable;
        btnFireMagic.interactable = interactable;
        btnGrassMagic.interactable = interactable;
        btnWaterMagic.interactable = interactable;
        btnSpecialSkill.interactable = interactable && !specialSkillUsed && turnCount > 5;
    }

    /// <summary>
    /// Keeps every action locked each frame once either side's HP reaches 0 or below, overriding
    /// the re-enables in DragonAction.
    /// </summary>
    private void Update()
    {
        if (dHP <= 0 || kHP <= 0)
        {
            UpdateButtonsInteractable(false);
        }
    }

    private void ReloadScene()
    {
        // Reloading the active scene resets every stat and the turn count to the values set in the
        // Inspector.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void LoadNextScene()
    {
        // Always loads the scene named FIGHT1, whichever scene is current.
        SceneManager.LoadScene("FIGHT1");
    }
}
