/*
 * Runs a turn-based duel between the hero and the Dragonoid boss in one scene, with every action
 * started by a UI button wired in Start. Hero actions change the shared HP, MP, attack and defense
 * fields, lock the buttons, and schedule DragonAction two seconds later with Invoke. DragonAction
 * checks for the boss's defeat first. A live boss that is low on HP is reset to a fixed total,
 * then its hit and move are rolled, with each spell checked against its own MP cost. The turn
 * counter gates a once-per-fight special skill, and a win or a loss reveals the next-scene or
 * retry button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FIGHT4 : MonoBehaviour
{
    
    [Header("General Variables")]
    public Button btnAction;
    public Button btnTryAgain;
    public Button btnSpecialSkill;
    public Button btnFireMagic;
    public Button btnGrassMagic;
    public Button btnWaterMagic;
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
    /// <summary>
    /// Potions and Grass magic add to kHP and kMP with no cap. Boss damage can take kHP below 0.
    /// </summary>
    public int kHP;
    public int kMP;
    public int kAtk;
    public int kDef;
    /// <summary>
    /// The boss hits only when its 1 to 100 roll is above kDodge, so a kDodge of 25 gives a 75
    /// percent hit chance.
    /// </summary>
    public int kDodge;
    /// <summary>
    /// A 1 to 99 roll at or below kCrit makes the attack critical, tripling its damage.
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
    /// The hero's weapon attack hits only on a 1 to 99 roll above dDodge. A dDodge of 40 leaves 59
    /// hitting rolls.
    /// </summary>
    public int dDodge;
    public int dSkill;

    /// <summary>
    /// Counts attacks, spells and potions, but not the special skill. Above 10 it reveals the
    /// special skill button.
    /// </summary>
    private int turnCount = 0;
    /// <summary>
    /// Matches the name btnSword selects, so the Excalibur bonus applies before any choice is made.
    /// </summary>
    private string currentWeapon = "Excalibur";
    /// <summary>
    /// Set by UseSpecialSkill and never reset here, so the skill works only once per scene load.
    /// </summary>
    private bool specialSkillUsed = false;

    private void Start()
    {
        btnTryAgain.onClick.AddListener(() => ReloadScene());
        btnNextScene.onClick.AddListener(() => LoadNextScene());
        // The weapon buttons pass the exact strings CalculateWeaponDamage switches on. An
        // unmatched string would give no weapon bonus.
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
        // The special, retry and next-scene buttons stay hidden until the turn count or the fight
        // result shows them.
        btnSpecialSkill.gameObject.SetActive(false);
        btnTryAgain.gameObject.SetActive(false);
        btnNextScene.gameObject.SetActive(false);

        // Shows the Inspector starting values before the first turn.
        UpdateHPIndicators();
        UpdateMPIndicators();
    }

    private void SelectWeapon(string weapon)
    {
        // Choosing a weapon uses no turn and leaves the buttons unlocked. It takes effect on the
        // next attack.
        currentWeapon = weapon;
        txtSelectWeapon.text = "Selected weapon: " + weapon;
    }
    private void UseMagicSkill(string magic)
    {
        // Fire and Grass cost 1 MP, Water costs 3.
        if (magic == "Fire" && kMP >= 1)
        {
            // Fire skips the dodge roll and dDef, unlike a weapon attack.
            dHP -= 500;
            kMP -= 1;
            txtAction.text = "Pedro casts Fire magic dealing 500 damage.";
            txtReaction.text = "Dragonoid HP is " + dHP;
        }
        else if (magic == "Grass" && kMP >= 1)
        {
            kHP += 500;
            kMP -= 1;
            txtAction.text = "Pedro casts Grass magic and recovers 500 HP.";
            txtReaction.text = "Pedro's Current HP is " + kHP;
        }
        else if (magic == "Water" && kMP >= 3)
        {
            // The defense gain lasts for the rest of the fight. Each of the two claw hits
            // subtracts kDef, so 100 more defense cuts a double claw attack by up to 200.
            kDef += 100;
            kMP -= 3;
            txtAction.text = "Pedro casts Water magic and gains  defense.";
            txtReaction.text = "Pedro's Current Defense is " + kDef;
        }
        else
        {
            // Reached when the MP is too low for the chosen spell, for example Water with 2 MP.
            // The turn is still spent through SkipTurn.
            txtAction.text = "Not enough MP to cast the selected magic.";
            txtReaction.text = "Pedro's MP is " + kMP;
        }

        // Locks attack, potions and magic until the boss replies.
        UpdateButtonsInteractable(false);
        UpdateHPIndicators();
        UpdateMPIndicators();
        SkipTurn();
    }


    private void UseHpPotion()
    {
        kHP += 500;
        txtAction.text = "Pedro uses an HP potion and recovers 500 HP.";
        txtReaction.text = "Pedro's Current HP is " + kHP;
        // Hiding the button makes each potion single-use per scene load.
        btnHpPotion.gameObject.SetActive(false);
        UpdateHPIndicators();
        SkipTurn();
    }
    private void UseMpPotion()
    {
        kMP += 10;
        txtAction.text = "Pedro uses an MP potion and recovers 10 MP.";
        txtReaction.text = "Pedro's Current MP is " + kMP;
        btnMpPotion.gameObject.SetActive(false);
        UpdateMPIndicators();
        SkipTurn();
    }
    private void UpdateMPIndicators()
    {
        txtKnightMP.text = "MP: " + kMP;
        txtDragonMP.text = "MP: " + dMP;
    }
    private void UseAtkPotion()
    {
        // Attack has no on-screen indicator, so no update follows. The bonus reaches damage
        // through kAtk in CalculateWeaponDamage.
        kAtk += 150;
        txtAction.text = "Pedro uses an Attack potion and gains 150 attack.";
        txtReaction.text = "Pedro's Current Attack is " + kAtk;
        btnAtkPotion.gameObject.SetActive(false);
        SkipTurn();
    }
    /// <summary>
    /// Once per fight and only after turn 10. It costs no turn, the boss still replies, and it sets
    /// the hero's HP to exactly 1.
    /// </summary>
    private void UseSpecialSkill()
    {
        if (turnCount > 10 && !specialSkillUsed)
        {
            specialSkillUsed = true;
            // The hit bypasses dDef and the dodge roll. It can take dHP below 0, and DragonAction
            // then declares the win.
            dHP -= 2000;
            kHP = 1;
            txtAction.text = "Pedro uses his FULL POWER TO DEAL A LOT OF DAMAGE.. UGGHH!!";
            txtReaction.text = "Dragonoid HP is " + dHP + "\nPedro's HP is now 1.";
            UpdateButtonsInteractable(false);
            UpdateHPIndicators();
            Invoke(nameof(DragonAction), 2f);
        }
    }

    /// <summary>
    /// The shared end of every non-attack action: it counts the turn, locks input and schedules the
    /// boss reply after 2 seconds. After turn 10, the turns text stops changing and the special
    /// skill button is shown instead, unless the skill has been used.
    /// </summary>
    private void SkipTurn()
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

        // Invoke calls the method named by the string after 2 seconds, and nameof keeps that name
        // in step with DragonAction.
        Invoke(nameof(DragonAction), 2f);
    }
    
     /// <summary>
     /// Weapon attack: counts the turn, rolls the hit against dDodge, rolls a critical against
     /// kCrit, then lets DragonAction reply after 2 seconds.
     /// </summary>
     public void BtnKnightAction()
     {
        turnCount++;
        UpdateButtonsInteractable(false);
        txtTurns.text = "Pedro's energy is piling up....Turns taken: " + turnCount;

        if (Random.Range(1, 100) > dDodge)
        {
            int critChance = Random.Range(1, 100);
            // Computed before the critical check, so both branches share the same defense-reduced
            // base.
            int weaponDamage = CalculateWeaponDamage();
            if (critChance > kCrit)
            {
                dHP -= weaponDamage;

                txtAction.text = "Pedro attacks with " + currentWeapon + " dealing " + weaponDamage + " damage.";
                txtReaction.text = "Dragonoid Current HP is " + dHP;

                txtTurns.text = "Pedro's energy is piling up..Turns taken: " + turnCount;
            }


            else
            {
                // A critical triples damage that already has defense subtracted. For example,
                // kAtk 100 with Excalibur, dDef 100: (100+800-100)*3 = 2400.
                weaponDamage = weaponDamage * 3;
                dHP -= weaponDamage;
                txtAction.text = "Pedro uses a special skill with " + currentWeapon + " dealing " + weaponDamage + " damage.";
                txtReaction.text = "Dragonoid HP is " + dHP;
            }
        }
        else
        {
            txtAction.text = "Pedro misses his attack.";
            txtReaction.text = "Dragonoid HP is " + dHP;
        }
        // Uses the same reveal rule as SkipTurn, so the button appears after turn 10 whichever
        // action came last.
        if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        UpdateHPIndicators();
        Invoke(nameof(DragonAction), 2f);
     }
     /// <summary>
     /// kAtk plus the weapon bonus, minus dDef. For example, kAtk 100 with a Spear and dDef 100
     /// gives 306, and never less than 0. An unknown weapon name gets no bonus.
     /// </summary>
     private int CalculateWeaponDamage()
     {
        int damage = kAtk;
        switch (currentWeapon)
        {
            case "Bow":
                damage += 307;
                break;
            case "Spear":
                damage += 306;
                break;
            case "Excalibur":
                damage += 800;
                break;
        }
        return Mathf.Max(damage - dDef, 0);
     }
     /// <summary>
     /// Returns whether dMP covers the cost. DragonAction asks for 1 for Black magic and 2 for
     /// Blaze and Life Drain.
     /// </summary>
     private bool CanUseMagic(int cost = 1) 
     {
        return dMP >= cost;
     }
     private void DragonAction()
     {
        // Checked before the low-HP reset, so only a boss at 0 or below is beaten. Any HP from 1
        // to 999 triggers the reset instead.
        if (dHP <= 0)
        {
            txtAction.text = "Dragonoid is defeated.";
            txtReaction.text = "Pedro won";
            btnNextScene.gameObject.SetActive(true);
            UpdateButtonsInteractable(false);
            return;
        }
        // On every boss turn that starts below 1000 HP, HP is set to 3000 rather than raised, and
        // 200 attack is added each time. For example, dHP 400 becomes 3000 and dAtk 300 becomes
        // 500.
        if (dHP < 1000)
        {
            dHP = 3000;
            dAtk = dAtk + 200;
            txtEnemy.text = "Dragonoid feels intense heat because of his sex drive, improving his senses to its maximum capacity.";
            txtEnemy.gameObject.SetActive(true);
        }
         if (Random.Range(1, 101) > kDodge)
         {
             int DragonActChance = Random.Range(1, 101);
             // Out of 100: 1-50 double claw, 51-80 Black (1 MP), 81-90 Blaze (2 MP), 91-95 heal
             // 600 (2 MP), the rest Outrage. Without the MP a roll above 50 becomes Outrage.
             if (DragonActChance <= 50)
             {
                 // For example, dAtk 350 and kDef 150 give 200 per claw, 400 in all. A kDef at or
                 // above dAtk gives 0.
                 int NormalAtk = Mathf.Max(dAtk - kDef, 0);
                 kHP -= NormalAtk * 2;
                 txtAction.text = "Dragonoid consecutively attacks Pedro with its claws, dealing " + NormalAtk * 2 + " damage.";
                 txtReaction.text = "Pedro's Current HP is " + kHP;
             }
             else if (DragonActChance <= 80 && CanUseMagic())
             {
                 int blackDamage = 500;
                 kHP -= blackDamage;
                 txtAction.text = "Dragonoid casts Black magic, dealing " + blackDamage + " damage to Pedro.";
                 txtReaction.text = "Pedro's Current HP is " + kHP;
                 dMP -= 1;
             }
             else if (DragonActChance <= 90 && CanUseMagic(2))
             {
                 // Like the other spells, this damage ignores kDef.
                 int fireDamage = 400;
                 kHP -= fireDamage;
                 txtAction.text = "Dragonoid casts Blaze Fire magic, dealing " + fireDamage + " damage to Pedro.";
                 txtReaction.text = "Pedro's Current HP is " + kHP;
                 dMP -= 2;
             }
             else if (DragonActChance <= 95 && CanUseMagic(2))
             {
                 int healthgain = 600;
                 dHP += healthgain;
                 txtAction.text = "Dragonoid casts Life Drain, which heals himself " + healthgain + " HP.";
                 txtReaction.text = "Dragonoid Current HP is " + dHP;
                 dMP -= 2;
             }
             else
             {
                 // Sets HP to 1 rather than dealing damage, so this move alone never ends the
                 // fight.
                 kHP = 1;
                 txtAction.text = "Dragonoid used his special skill Outrage.";
                 txtReaction.text = "Pedro almost died. Current HP is " + kHP;
             }
         }
         else
         {
             txtAction.text = "Dragonoid attack misses Pedro.";
             txtReaction.text = "Pedro's HP is " + kHP;
         }
         // Only a positive kHP unlocks input again. At 0 or below, the retry button appears and
         // the buttons stay locked.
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
    private void UpdateHPIndicators()
    {
        txtKnightHP.text = "HP: " + kHP;
        txtDragonHP.text = "HP: " + dHP;
    }

    /// <summary>
    /// Locks or unlocks all action buttons at once. The special skill button also needs the skill
    /// unused and turnCount above 5, while UseSpecialSkill itself checks for more than 10.
    /// </summary>
    private void UpdateButtonsInteractable(bool interactable)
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
    /// Runs every frame and keeps input locked once either side is at 0 HP or below, whatever a
    /// handler set.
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
        // Reloading the active scene resets every field to its Inspector value, and this is how
        // Try Again restarts the fight.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void LoadNextScene()
    {
        // Scenes load by name, so this one has to be listed in the build settings.
        SceneManager.LoadScene("FinalFight_Dragonlord_Death");
    }
    
}
