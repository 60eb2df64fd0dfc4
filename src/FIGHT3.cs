/*
 * Runs a turn-based duel between the hero and the Harpy boss in one scene, driven by UI buttons
 * wired in Start. Each hero action (attack, magic, potion or special skill) changes the shared HP,
 * MP, attack and defense fields, locks the action buttons, and schedules DragonAction two seconds
 * later with Invoke. DragonAction checks for the boss's defeat first. If the boss is alive, it
 * lets a low boss regain strength, rolls the boss's hit and move, and unlocks the buttons only
 * while the hero still has HP. The turn counter gates the special skill. A win reveals a button
 * that loads the next scene, and a loss reveals one that reloads this scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FIGHT3 : MonoBehaviour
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
    /// kHP and kMP have no upper cap, since potions and Grass magic simply add to them. Boss damage
    /// can push kHP below 0.
    /// </summary>
    public int kHP;
    public int kMP;
    public int kAtk;
    public int kDef;
    /// <summary>
    /// The boss hits only when its 1 to 100 roll is above kDodge, so a kDodge of 20 gives an 80
    /// percent hit chance.
    /// </summary>
    public int kDodge;
    /// <summary>
    /// A 1 to 99 roll at or below kCrit makes the attack critical, so a kCrit of 10 crits on 10 of
    /// the 99 possible rolls.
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
    /// The hero's weapon attack hits only when a 1 to 99 roll is above dDodge. With a dDodge of 30,
    /// that is 69 of the 99 rolls.
    /// </summary>
    public int dDodge;
    public int dSkill;

    /// <summary>
    /// Rises once for each attack, spell or potion, but not for the special skill. Above 10 it
    /// reveals the special skill button.
    /// </summary>
    private int turnCount = 0;
    /// <summary>
    /// Starts as Excalibur, the same name btnSword selects, so CalculateWeaponDamage matches a case
    /// even before the player picks a weapon.
    /// </summary>
    private string currentWeapon = "Excalibur";
    /// <summary>
    /// Set once by UseSpecialSkill and never cleared here, so the skill works only once per scene
    /// load.
    /// </summary>
    private bool specialSkillUsed = false;

    private void Start()
    {
        btnTryAgain.onClick.AddListener(() => ReloadScene());
        btnNextScene.onClick.AddListener(() => LoadNextScene());
        // The weapon buttons pass the exact strings CalculateWeaponDamage switches on. Any other
        // string would get no weapon bonus.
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
        // The special, retry and next-scene buttons start hidden until the turn count or the fight
        // result reveals them.
        btnSpecialSkill.gameObject.SetActive(false);
        btnTryAgain.gameObject.SetActive(false);
        btnNextScene.gameObject.SetActive(false);

        // Fills the HP and MP texts from the Inspector values before the first turn.
        UpdateHPIndicators();
        UpdateMPIndicators();
    }

    private void SelectWeapon(string weapon)
    {
        // Choosing a weapon costs no turn and does not lock the buttons. The choice applies from
        // the next attack.
        currentWeapon = weapon;
        txtSelectWeapon.text = "Selected weapon: " + weapon;
    }
    private void UseMagicSkill(string magic)
    {
        // Every spell needs at least 1 MP, so at 0 MP each choice falls to the else branch. That
        // failed cast still goes through SkipTurn, so it uses a turn and the boss replies.
        if (magic == "Fire" && kMP >= 1)
        {
            // Fire magic skips both the dodge roll and dDef, unlike a weapon attack.
            dHP -= 300;
            kMP -= 1;
            txtAction.text = "Pedro casts Fire magic dealing 300 damage.";
            txtReaction.text = "Harpy's HP is " + dHP;
        }
        else if (magic == "Grass" && kMP >= 1)
        {
            kHP += 300;
            kMP -= 1;
            txtAction.text = "Pedro casts Grass magic and recovers 300 HP.";
            txtReaction.text = "Pedro's Current HP is " + kHP;
        }
        else if (magic == "Water" && kMP >= 1)
        {
            // The defense gain lasts for the rest of the fight. Each claw hit subtracts kDef, so
            // 100 more defense cuts a double claw attack by up to 200.
            kDef += 100;
            kMP -= 1;
            txtAction.text = "Pedro casts Water magic and gains  defense.";
            txtReaction.text = "Pedro's Current Defense is " + kDef;
        }
        else
        {
            txtAction.text = "Not enough MP to cast the selected magic.";
            txtReaction.text = "Pedro's MP is " + kMP;
        }

        // Locks the action, potion and magic buttons until DragonAction runs.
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
        // Hiding the button makes each potion usable once per scene load.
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
        // Attack has no on-screen indicator, so no update call follows. The bonus takes effect
        // through kAtk in CalculateWeaponDamage.
        kAtk += 150;
        txtAction.text = "Pedro uses an Attack potion and gains 150 attack.";
        txtReaction.text = "Pedro's Current Attack is " + kAtk;
        btnAtkPotion.gameObject.SetActive(false);
        SkipTurn();
    }
    /// <summary>
    /// Works only after more than 10 turns and once per fight. It spends no turn, and the boss
    /// replies as after any other action.
    /// </summary>
    private void UseSpecialSkill()
    {
        if (turnCount > 10 && !specialSkillUsed)
        {
            specialSkillUsed = true;
            dHP -= 1000;
            // HP is set to 1 rather than lowered, so the boss's next successful damaging move can
            // bring the hero to 0 or below.
            kHP = 1;
            txtAction.text = "Pedro uses his FULL POWER TO DEAL A LOT OF DAMAGE.. UGGHH!!";
            txtReaction.text = "Harpy's HP is " + dHP + "\nPedro's HP is now 1.";
            UpdateButtonsInteractable(false);
            UpdateHPIndicators();
            Invoke(nameof(DragonAction), 2f);
        }
    }

    /// <summary>
    /// The shared end of every non-attack action: it counts the turn, locks input and schedules the
    /// boss reply after 2 seconds. Past turn 10, the turns text stops changing and the special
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

        // Invoke finds the method by its name string, and nameof keeps that string matching
        // DragonAction.
        Invoke(nameof(DragonAction), 2f);
    }
    
     /// <summary>
     /// Weapon attack: counts the turn, rolls the hit against dDodge, then rolls a critical against
     /// kCrit, and hands control to DragonAction after 2 seconds.
     /// </summary>
     public void BtnKnightAction()
     {
        turnCount++;
        UpdateButtonsInteractable(false);
        txtTurns.text = "Pedro's energy is piling up....Turns taken: " + turnCount;

        if (Random.Range(1, 100) > dDodge)
        {
            int critChance = Random.Range(1, 100);
            // Damage is worked out before the critical check, so both branches start from the same
            // defense-reduced value.
            int weaponDamage = CalculateWeaponDamage();
            if (critChance > kCrit)
            {
                dHP -= weaponDamage;

                txtAction.text = "Pedro attacks with " + currentWeapon + " dealing " + weaponDamage + " damage.";
                txtReaction.text = "Harpy's Current HP is " + dHP;

                txtTurns.text = "Pedro's energy is piling up..Turns taken: " + turnCount;
            }


            else
            {
                // A critical triples the damage, which already has defense subtracted. For
                // example, kAtk 100 with a Bow, dDef 50: (100+206-50)*3 = 768.
                weaponDamage = weaponDamage * 3;
                dHP -= weaponDamage;
                txtAction.text = "Pedro uses a special skill with " + currentWeapon + " dealing " + weaponDamage + " damage.";
                txtReaction.text = "Harpy's HP is " + dHP;
            }
        }
        else
        {
            txtAction.text = "Pedro misses his attack.";
            txtReaction.text = "Harpy's HP is " + dHP;
        }
        // Uses the same reveal rule as SkipTurn, so the button appears after turn 10 whichever
        // kind of action came last.
        if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true);
        }

        UpdateHPIndicators();
        Invoke(nameof(DragonAction), 2f);
     }
     /// <summary>
     /// Damage is kAtk plus a weapon bonus, minus the boss defense. For example, kAtk 100 with
     /// Excalibur and dDef 50 gives 550. An unmatched name adds no bonus, and a high dDef takes the
     /// result to 0 at the least.
     /// </summary>
     private int CalculateWeaponDamage()
     {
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
     /// The boss can cast while it has any MP left, and each of its spells costs 1 MP. When this
     /// returns false, a move roll of 51 to 95 falls through to Eternal Sleep.
     /// </summary>
     private bool CanUseMagic() 
     {
        return dMP > 0;
     }
     private void DragonAction()
     {
        // This check runs before the low-HP boost, so a boss at 0 or below is defeated. Only a dHP
        // of 1 to 299 gets the boost.
        if (dHP <= 0)
        {
            txtAction.text = "Harpy is defeated.";
            txtReaction.text = "Pedro won";
            btnNextScene.gameObject.SetActive(true);
            UpdateButtonsInteractable(false);
            return;
        }
        // This runs on every boss turn that starts below 300 HP, not just once. Each time it adds
        // 300 HP and 150 attack, so dHP 120 becomes 420 and dAtk 200 becomes 350.
        if (dHP < 300)
        {
            dHP = dHP + 300;
            dAtk = dAtk + 150;
            txtEnemy.text = "Harpy feels turned on, her sex drive improved drastically.";
            txtEnemy.gameObject.SetActive(true);
        }
         // The boss hit roll uses Random.Range(1, 101), 1 to 100, a different range from the hero
         // roll, and it is checked against the hero's kDodge.
         if (Random.Range(1, 101) > kDodge)
         {
             // Out of 100: rolls 1 to 50 claw twice, 51 to 80 cast Fire for 400, 81 to 90 cast
             // Water for 300, 91 to 95 heal 200, and 96 to 100 cast Eternal Sleep. None of the
             // spells are reduced by kDef.
             int DragonActChance = Random.Range(1, 101);
             if (DragonActChance <= 50)
             {
                 // For example, dAtk 250 and kDef 100 give 150 per claw, 300 in all. A kDef at or
                 // above dAtk gives 0.
                 int NormalAtk = Mathf.Max(dAtk - kDef, 0);
                 // The claws hit twice, each lowered by the hero's defense.
                 kHP -= NormalAtk * 2;
                 txtAction.text = "Harpy consecutively attacks Pedro with its claws, dealing " + NormalAtk * 2 + " damage.";
                 txtReaction.text = "Pedro's Current HP is " + kHP;
             }
             else if (DragonActChance <= 80 && CanUseMagic())
             {
                 int fireDamage = 400;
                 kHP -= fireDamage;
                 txtAction.text = "Harpy casts Fire magic, dealing " + fireDamage + " damage to Pedro.";
                 txtReaction.text = "Pedro's Current HP is " + kHP;
                 dMP -= 1;
             }
             else if (DragonActChance <= 90 && CanUseMagic())
             {
                 int waterDamage = 300;
                 kHP -= waterDamage;
                 txtAction.text = "Harpy casts Water magic, dealing " + waterDamage + " damage to Pedro.";
                 txtReaction.text = "Pedro's Current HP is " + kHP;
                 dMP -= 1;
             }
             else if (DragonActChance <= 95 && CanUseMagic())
             {
                 int healthgain = 200;
                 dHP += healthgain;
                 txtAction.text = "Harpy casts Grass magic, healing itself for " + healthgain + " HP.";
                 txtReaction.text = "Harpy's Current HP is " + dHP;
                 dMP -= 1;
             }
             else
             {
                 // Sets HP to 1 instead of dealing damage, so this move on its own never ends the
                 // fight.
                 kHP = 1;
                 txtAction.text = "Harpy used her special skill Eternal Sleep.";
                 txtReaction.text = "Pedro almost died. Current HP is " + kHP;
             }
         }
         else
         {
             txtAction.text = "Harpy's attack misses Pedro.";
             txtReaction.text = "Pedro's HP is " + kHP;
         }
         // Only a positive kHP reopens the buttons. At 0 or below, the retry button appears and
         // input stays locked.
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
    /// Locks or unlocks every action button together. The special skill button also needs the skill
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
        // Reloading the active scene by name resets every field to its Inspector value, and this
        // is how Try Again restarts the fight.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void LoadNextScene()
    {
        // Scenes load by name, so this one has to be listed in the build settings.
        SceneManager.LoadScene("Boss2_HarpyDeath");
    }
    
}
