/*
 * Runs a real-time fight in which the player attacks on button clicks and the enemy attacks on its
 * own, each side limited by its cooldown. Clicks and Update start the KnightAction and
 * DragonAction coroutines. Each coroutine clears its can-act flag, resolves its rolls, waits its
 * cooldown and sets the flag again, so a side acts at most once per cooldown. Update stops
 * starting enemy attacks and disables the button once either HP reaches 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class RealTime : MonoBehaviour
{
    [Header("General Variables")]
    public Button btnAction;
    public Text txtAction;
    public Text txtReaction;

    [Header("Knight Stats")]
    public int kHP = 100;
    public int kAtk = 20;
    public int kDef = 10;
    public int kDodge = 20;
    public int kCrit = 10;

    [Header("Dragon Stats")]
    public int dHP = 100;
    public int dAtk = 15;
    public int dDef = 8;
    public int dDodge = 15;
    public int dSkill = 5;

    [Header("Cooldowns")]
    public float knightCooldown = 2f; // Adjust as needed
    public float dragonCooldown = 2f; // Adjust as needed

    private bool canKnightAct = true;
    private bool canDragonAct = true;

    void Start()
    {
        // Add a listener to the ACTION button's onClick event
        btnAction.onClick.AddListener(() => StartCoroutine(KnightAction()));
    }

    void Update()
    {
        // Check if any of the stats reach 0, if so, disable the action button
        if (dHP <= 0 || kHP <= 0)
        {
            btnAction.interactable = false;
            return; // Exit the update loop to stop further actions
        }

        // Dragon's action
        if (canDragonAct && dHP > 0)
        {
            // Update runs every frame, but StartCoroutine runs DragonAction up to its first yield
            // right away, clearing canDragonAct, so only one enemy attack starts per
            // dragonCooldown.
            StartCoroutine(DragonAction());
        }
    }

    IEnumerator KnightAction()
    {
        // A click during the cooldown exits at once, so extra clicks are dropped rather than
        // queued.
        if (!canKnightAct)
            yield break;

        canKnightAct = false;

        // Disable the action button during Knight's turn
        btnAction.interactable = false;

        int roll = Random.Range(1, 100);
        if (roll > dDodge)
        {
            roll = Random.Range(1, 100);
            if (roll > kCrit)
            {
                // Defence is subtracted after the crit tripling. With the defaults this gives 20 -
                // 8 = 12 normally and 20*3 - 8 = 52 on a crit. Only the HP change is clamped at 0;
                // the message shows dmg as computed.
                int dmg = kAtk - dDef;
                dHP -= Mathf.Max(dmg, 0);
                txtAction.text = "Ice King attacks with a normal spell dealing " + dmg + " damage.";
                txtReaction.text = "Lich King's Current HP is " + dHP;
            }
            else
            {
                int dmg = kAtk * 3 - dDef;
                dHP -= Mathf.Max(dmg, 0);
                txtAction.text = "Ice King uses a special skill dealing " + dmg + " damage.";
                txtReaction.text = "Lich King's HP is " + dHP;
            }
        }
        else
        {
            txtAction.text = "Ice King misses his attack.";
            txtReaction.text = "Lich King's HP is " + dHP;
        }

        yield return new WaitForSeconds(knightCooldown);

        canKnightAct = true;

        // Enable the action button after Knight's cooldown
        btnAction.interactable = true;
    }

    IEnumerator DragonAction()
    {
        if (!canDragonAct)
            yield break;

        canDragonAct = false;

        int roll = Random.Range(1, 100);
        if (roll > kDodge)
        {
            roll = Random.Range(1, 100);
            // With the default dSkill 5, rolls 1–5 out of 1–99 set kHP to 0. Other hits deal dAtk
            // - kDef, which is 15 - 10 = 5 with the defaults.
            if (roll > dSkill)
            {
                int dmg = dAtk - kDef;
                kHP -= Mathf.Max(dmg, 0);
                txtAction.text = "Lich King casts a normal spell dealing " + dmg + " damage.";
                txtReaction.text = "Ice King's Current HP is " + kHP;
            }
            else
            {
                kHP = 0; // Instantly kill the knight
                txtAction.text = "Lich King casts DEATH spell.";
                txtReaction.text = "Ice King is dead. Current HP is " + kHP;
            }
        }
        else
        {
            txtAction.text = "Lich King's misses his attack.";
            txtReaction.text = "Ice King's HP is " + kHP;
        }

        yield return new WaitForSeconds(dragonCooldown);

        canDragonAct = true;
    }
}
