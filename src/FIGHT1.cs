using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; // Include this namespace for scene management

/// <summary>
/// Turn-based boss fight: each player action counts a turn, then the boss acts 5 seconds later via
/// Invoke.
/// </summary>
public class FIGHT1 : MonoBehaviour
{
    [Header("General Variables")]
    public Button btnAction; // Basic attack button
    public Button btnTryAgain; // Try again button
    public Button btnSpecialSkill; // Special skill button
    public Button btnFireMagic; // Fire magic button
    public Button btnGrassMagic; // Grass magic button
    public Button btnWaterMagic; // Water magic button
    public Text txtSelectWeapon; // Text to show selected weapon
    public Text txtTurns;       // Text for the turn counter
    public Text txtAction;      // Text for the result of an action
    public Text txtReaction;    // Text for the reaction to an action
    public Button btnNextScene; // Button to start the next scene

    [Header("Weapon Buttons")]
    public Button btnHpPotion; // Button to select HP potion
    public Button btnMpPotion; // Button to select MP potion
    public Button btnAtkPotion; // Button to select Attack potion
    public Button btnBow;       // Button to select Bow
    public Button btnSpear;     // Button to select Spear
    public Button btnSword;     // Button to select Sword

    [Header("MC Stats")]
    public Text txtKnightHP;    // HP text indicator
    public Text txtKnightMP;    // MP text indicator
    public int kHP;             // HP value
    public int kMP;             // MP value
    public int kAtk;            // Attack power
    public int kDef;            // Defense value
    /// <summary>
    /// The boss must roll above this to hit.
    /// </summary>
    public int kDodge;          // Dodge chance value (out of 100)
    /// <summary>
    /// A crit happens when the roll is at or below this, so 20 gives about a 20% chance.
    /// </summary>
    public int kCrit;           // Critical hit chance value (out of 100)

    [Header("ENEMY Stats")]
    public Text txtDragonHP;    // HP text indicator
    public Text txtDragonMP;    // MP text indicator
    public int dHP;             // HP value
    public int dMP;             // MP value
    public int dAtk;            // Attack power
    public int dDef;            // Defense value
    /// <summary>
    /// The attacker must roll above this to hit, so a higher value means more misses.
    /// </summary>
    public int dDodge;          // Dodge chance value (out of 100)
    /// <summary>
    /// Boss rolls above this use the basic attack; rolls in the 30 below use the tripled hit;
    /// anything lower kills outright.
    /// </summary>
    public int dSkill;          // Skill chance threshold (out of 100)

    // Variables to manage skill timing and effects
    private int turnCount;      // Counts the turns taken
    private bool specialSkillUsed = false; // Ensures special skill is used only once
    /// <summary>
    /// Must match one of the switch cases in CalculateWeaponDamage, or no weapon bonus is added.
    /// </summary>
    private string currentWeapon = "Sword"; // Default weapon

    // Start method is called before the first frame update
    void Start()
    {
        // Initialize button listeners
        btnTryAgain.onClick.AddListener(() => ReloadScene());
        btnNextScene.onClick.AddListener(() => LoadNextScene());
        btnBow.onClick.AddListener(() => SelectWeapon("Bow"));
        btnSpear.onClick.AddListener(() => SelectWeapon("Spear"));
        btnSword.onClick.AddListener(() => SelectWeapon("Sword"));
        btnHpPotion.onClick.AddListener(() => UseHpPotion());
        btnMpPotion.onClick.AddListener(() => UseMpPotion());
        btnAtkPotion.onClick.AddListener(() => UseAtkPotion());
        btnSpecialSkill.onClick.AddListener(() => UseSpecialSkill());
        btnFireMagic.onClick.AddListener(() => UseMagicSkill("Fire"));
        btnGrassMagic.onClick.AddListener(() => UseMagicSkill("Grass"));
        btnWaterMagic.onClick.AddListener(() => UseMagicSkill("Water"));
        
        // Hide special skill, try again and next scene buttons initially
        btnSpecialSkill.gameObject.SetActive(false);
        btnTryAgain.gameObject.SetActive(false);
        btnNextScene.gameObject.SetActive(false);
        
        // Display initial HP and MP values
        UpdateHPIndicators();
        UpdateMPIndicators();
    }

    // Method to handle weapon selection
    void SelectWeapon(string weapon)
    {
        currentWeapon = weapon;
        txtSelectWeapon.text = "Selected weapon: " + weapon;
    }

    // Method to handle magic selection
    void UseMagicSkill(string magic)
    {
        // Every branch still ends the turn through SkipTurn, including the no-MP branch, so a
        // failed cast costs a turn.
        if (magic == "Fire" && kMP >= 1)
        {
            dHP -= 300; // Example damage value
            kMP -= 1;
            txtAction.text = "Pedro casts Fire magic dealing 300 damage.";
            txtReaction.text = "Big Black Dude's HP is " + dHP.ToString();
        }
        else if (magic == "Grass" && kMP >= 1)
        {
            kHP += 100; // Example heal value
            kMP -= 1;
            txtAction.text = "Pedro casts Grass magic and recovers 100 HP.";
            txtReaction.text = "Pedro's Current HP is " + kHP.ToString();
        }
        else if (magic == "Water" && kMP >= 1)
        {
            kDef += 100; // Example defense boost value
            kMP -= 1;
            txtAction.text = "Pedro casts Water magic and gains  defense.";
            txtReaction.text = "Pedro's Current Defense is " + kDef.ToString();
        }
        else
        {
            txtAction.text = "Not enough MP to cast the selected magic.";
            txtReaction.text = "Pedro's MP is " + kMP.ToString();
        }

        // SkipTurn disables the same buttons again.
        UpdateButtonsInteractable(false);
        UpdateHPIndicators();
        UpdateMPIndicators();
        SkipTurn(); // End Pedro's turn
    }

    // Method to use HP potion
    void UseHpPotion()
    {
        // No upper cap, so HP can rise above its starting value.
        kHP += 200; // Example HP recovery value
        txtAction.text = "Pedro uses an HP potion and recovers 200 HP.";
        txtReaction.text = "Pedro's Current HP is " + kHP.ToString();
        // Hiding the button makes the potion single-use for this scene load.
        btnHpPotion.gameObject.SetActive(false); // Disable after use

        UpdateHPIndicators();
        SkipTurn(); // End Pedro's turn
    }

    void UseMpPotion()
    {
        kMP += 10; // Example MP recovery value
        txtAction.text = "Pedro uses an MP potion and recovers 10 MP.";
        txtReaction.text = "Pedro's Current MP is " + kMP.ToString();
        btnMpPotion.gameObject.SetActive(false); // Disable after use

        UpdateMPIndicators();
        SkipTurn(); // End Pedro's turn
    }
    void UpdateMPIndicators()
    {
        txtKnightMP.text = "MP: " + kMP.ToString();
        txtDragonMP.text = "MP: " + dMP.ToString();
    }

    // Method to use Attack potion
    void UseAtkPotion()
    {
        kAtk += 100; // Example attack boost value
        txtAction.text = "Pedro uses an Attack potion and gains 100 attack.";
        txtReaction.text = "Pedro's Current Attack is " + kAtk.ToString();
        btnAtkPotion.gameObject.SetActive(false); // Disable after use

        SkipTurn(); // End Pedro's turn
    }

    /// <summary>
    /// No button calls this, and no accuracy value is changed.
    /// </summary>
    void UseSmokeBomb()
    {
        txtAction.text = "Pedro uses a Smoke Bomb, reducing the Big Black Dude's accuracy!";
        txtReaction.text = "Big Black Dude's hit chance is reduced by 30% for a while.";
        SkipTurn();
    }

    // Method to handle special skill usage
    void UseSpecialSkill()
    {
        // Only works after more than 10 turns. It does not count a turn, but the boss still
        // answers it.
        if (turnCount > 10 && !specialSkillUsed)
        {
            specialSkillUsed = true;
            // The boss's HP can go negative; DragonAction and Update treat anything at or below 0
            // as a defeat.
            dHP -= 1000; // Example large damage value
            txtAction.text = "Pedro uses his FULL POWER TO DEAL A LOT OF DAMAGE.. UGGHH!!";
            txtReaction.text = "Big Black Dude's HP is " + dHP.ToString();
            UpdateButtonsInteractable(false);
            UpdateHPIndicators();
            Invoke("DragonAction", 5f);
        }
    }

    // Method to end the turn without attacking (for potions and magic)
    void SkipTurn()
    {
        // Turns are counted before the threshold checks below, so the 11th action is the first to
        // reveal the special skill.
        turnCount++;
        UpdateButtonsInteractable(false);

        if (turnCount <= 10)
        {
            txtTurns.text = "Pedro's energy is piling up.... \nTurns taken: " + turnCount.ToString();
        }
        else if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true); // Enable special skill button after 10 turns
        }

        // The 5-second delay keeps this turn's text on screen before the boss's move replaces it.
        Invoke("DragonAction", 5f);
    }

    // Knight's action method (player's attack)
    public void BtnKnightAction()
    {
        // Counting happens first, so the turn text shows the number of the turn just taken.
        turnCount++;
        UpdateButtonsInteractable(false);

        // Calculate damage based on selected weapon
        if (Random.Range(1, 100) > dDodge)
        {
            int critChance = Random.Range(1, 100);
            int damage = CalculateWeaponDamage();

            // The plain hit happens above kCrit; the crit branch runs when the roll is at or below
            // it.
            if (critChance > kCrit)
            {
                dHP -= damage;
                txtAction.text = "Pedro attacks with " + currentWeapon + " dealing " + damage.ToString() + " damage.";
                txtReaction.text = "Big Black Dude's Current HP is " + dHP.ToString();
            }
            else
            {
                // CalculateWeaponDamage already removed the defense. Example: kAtk 50 with Sword
                // and dDef 10 gives 45*3 = 135.
                damage = damage * 3;
                dHP -= damage;
                txtAction.text = "Pedro uses a special skill with " + currentWeapon + " dealing " + damage.ToString() + " damage.";
                txtReaction.text = "Big Black Dude's HP is " + dHP.ToString();
            }
        }
        else
        {
            txtAction.text = "Pedro misses his attack.";
            txtReaction.text = "Big Black Dude's HP is " + dHP.ToString();
        }

        if (turnCount <= 10)
        {
            txtTurns.text = "Pedro's energy is piling up.... \nTurns taken: " + turnCount.ToString();
        }
        else if (turnCount > 10 && !specialSkillUsed)
        {
            btnSpecialSkill.gameObject.SetActive(true); // Enable special skill button after 10 turns
        }

        UpdateHPIndicators();
        Invoke("DragonAction", 5f);
    }

    /// <summary>
    /// Example: kAtk 20 with Spear and dDef 10 gives 20+4-10 = 14. It never goes below 0.
    /// </summary>
    int CalculateWeaponDamage()
    {
        int damage = kAtk;

        switch (currentWeapon)
        {
            case "Bow":
                damage += 3; // Example bonus damage for Bow
                break;
            case "Spear":
                damage += 4; // Example bonus damage for Spear
                break;
            case "Sword":
                damage += 5; // Example bonus damage for Sword
                break;
        }

        // Defense is subtracted once here, for both normal and crit hits.
        return Mathf.Max(damage - dDef, 0);
    }

    // Dragon's action method (AI's attack)
    void DragonAction()
    {
        // The boss's defeat is checked first, so a dead boss never attacks back.
        if (dHP <= 0)
        {
            txtAction.text = "Big Black Dude is defeated.";
            txtReaction.text = "Pedro won";
            btnNextScene.gameObject.SetActive(true);
            UpdateButtonsInteractable(false); // Disable buttons when action_text changes to first case
            return; // Exit early if Dragon is defeated
        }

        // This is always true here because of the early return, so the else branch below never
        // runs.
        if (dHP > 0)
        {
            // Calculate dodge chance for Pedro
            if (Random.Range(1, 100) > kDodge)
            {
                // The roll is 1 to 99. With dSkill 50: 51-99 is the basic attack, 21-50 the
                // tripled hit, 1-20 the instant kill.
                int randomEnemyMove = Random.Range(1, 100);
                
                if (randomEnemyMove > dSkill)
                {
                    // If kDef is larger than dAtk, which Water magic can cause, damage is 0.
                    int damage = Mathf.Max(dAtk - kDef, 0); // Dragon's attack power reduced by player's defense
                    kHP -= damage;
                    txtAction.text = "Big Black Dude uses his basic attack dealing " + damage.ToString() + " damage.";
                    txtReaction.text = "Pedro's Current HP is " + kHP.ToString();
                }
                else if (randomEnemyMove > (dSkill - 30))
                {
                    int damage = Mathf.Max(dAtk - kDef, 0); // Dragon's attack power reduced by player's defense
                    // Example: dAtk 40 and kDef 10 give 30*3 = 90 damage.
                    kHP -= (damage * 3); 
                    txtAction.text = "Big Black Dude uses both hands, dealing a critical " + (damage * 3).ToString() + " damage!";
                    txtReaction.text = "Pedro's Current HP is " + kHP.ToString();
                }
                else
                {
                    // Kills outright, ignoring defense and remaining HP.
                    kHP = 0;
                    txtAction.text = "Big Black Dude swings with his FULL FORCE.";
                    txtReaction.text = "Pedro is dead. Current HP is " + kHP.ToString();
                }
            }
            else
            {
                txtAction.text = "Big Black Dude misses his attack.";
                txtReaction.text = "Pedro's HP is " + kHP.ToString();
            }

            UpdateButtonsInteractable(true);
        }
        else
        {
            txtAction.text = "Big Black Dude is defeated.";
            txtReaction.text = "Pedro won";
            btnNextScene.gameObject.SetActive(true);
        }

        // Run after the boss's move so that a killing blow shows Try Again and locks input.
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

    // Method to update HP indicators
    void UpdateHPIndicators()
    {
        txtKnightHP.text = "HP: " + kHP.ToString();
        txtDragonHP.text = "HP: " + dHP.ToString();
    }

     // Method to enable or disable buttons based on game state
    void UpdateButtonsInteractable(bool interactable)
    {
        btnAction.interactable = interactable;
        btnHpPotion.interactable = interactable;
        btnMpPotion.interactable = interactable;
        btnAtkPotion.interactable = interactable;
        btnFireMagic.interactable = interactable;
        btnGrassMagic.interactable = interactable;
        btnWaterMagic.interactable = interactable;
        // Allowed after 5 turns here, but the button stays hidden until more than 10 turns and
        // UseSpecialSkill refuses earlier.
        btnSpecialSkill.interactable = interactable && !specialSkillUsed && turnCount > 5; // Example: Enable special skill after turn 5
    }

    /// <summary>
    /// Checked every frame so that a win or loss locks the buttons even between delayed boss moves.
    /// </summary>
    void Update()
    {
        //If dHP or kHP is <= 0, meaning the player won or lost, disable the interactable property of the buttons to prevent continued persistence
        if (dHP <= 0 || kHP <= 0)
        {
            UpdateButtonsInteractable(false);
        }
    }

    // Method to reload the current scene
    void ReloadScene()
    {
        // Reloading the active scene resets every stat to its Inspector values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Method to load the next scene
    void LoadNextScene()
    {
        // Load the scene showing the boss's defeat
        SceneManager.LoadScene("Boss1_FattyDeath");
    }
}
