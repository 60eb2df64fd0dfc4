/*
 * Builds the objects of one scene from its name. Build dispatches on that name. Menu makes one
 * button object per title script through Title. Overworld lays out the map. Each fight name goes
 * through Fight with that fight's stats. Overworld creates the shared pieces (camera, dialog box
 * and manager, player) before the interactables that reference them. Fight wires the fight class's
 * Button and Text fields by reflection before its stats lambda runs, so the stats have the last
 * word. A name that matches no case builds nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes, built as Unity would load them from their scene files: each object with its components and
/// the values and wiring that the Inspector would hold. Art and sound are not here: a clip is a blank
/// placeholder and nothing is drawn.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are layer indices, not masks. Tile sets them as an object's layer, while
    /// PlayerController gets 1 &lt;&lt; index: 8 gives the mask 256 and 9 gives 512.
    /// </summary>
    public const int SolidObjectsLayer = 8;
    public const int InteractableLayer = 9;

    public static void Build(string name)
    {
        switch (name)
        {
            case "Menu":
                // The lambda receives the component that Title has just added, so each listener is
                // bound to that object's own script. LoadScene and ExitApplication convert to
                // UnityAction as method groups.
                Title<Play>(script => script.LoadScene);
                Title<Exit>(script => script.ExitApplication);
                Title<Easteregg1>(script => script.LoadScene);
                Title<Easteregg2>(script => script.LoadScene);
                Title<Easteregg3>(script => script.LoadScene);
                Title<bruh>(script => script.LoadScene);
                Title<goback>(script => script.LoadScene);
                break;
            case "Overworld":
                Overworld();
                break;
            case "TurnedBasedCombat":
                // The first tuple sets the hero's k fields and the second the enemy's d fields, as
                // the tests read them. Fight runs this lambda last, so these values replace
                // whatever the class starts with.
                Fight<TurnedBasedCombat>(f =>
                {
                    (f.kHP, f.kMP, f.kAtk, f.kDef, f.kDodge, f.kCrit) = (800, 0, 50, 10, 10, 10);
                    (f.dHP, f.dMP, f.dAtk, f.dDef, f.dDodge, f.dSkill) = (600, 10, 120, 30, 20, 5);
                });
                break;
            case "FIGHT1":
                Fight<FIGHT1>(f =>
                {
                    (f.kHP, f.kMP, f.kAtk, f.kDef, f.kDodge, f.kCrit) = (600, 2, 100, 10, 10, 20);
                    (f.dHP, f.dMP, f.dAtk, f.dDef, f.dDodge, f.dSkill) = (400, 0, 40, 10, 10, 35);
                });
                break;
            case "FIGHT2":
                Fight<FIGHT2>(f =>
                {
                    (f.kHP, f.kMP, f.kAtk, f.kDef, f.kDodge, f.kCrit) = (600, 2, 100, 10, 10, 20);
                    (f.dHP, f.dMP, f.dAtk, f.dDef, f.dDodge, f.dSkill) = (500, 0, 50, 10, 15, 35);
                });
                break;
            case "FIGHT3":
                // FIGHT3 and FIGHT6 get identical numbers.
                Fight<FIGHT3>(f =>
                {
                    (f.kHP, f.kMP, f.kAtk, f.kDef, f.kDodge, f.kCrit) = (2000, 5, 100, 50, 10, 10);
                    (f.dHP, f.dMP, f.dAtk, f.dDef, f.dDodge, f.dSkill) = (1350, 5, 100, 50, 20, 0);
                });
                break;
            case "FIGHT4":
                Fight<FIGHT4>(f =>
                {
                    (f.kHP, f.kMP, f.kAtk, f.kDef, f.kDodge, f.kCrit) = (3000, 5, 300, 50, 10, 10);
                    (f.dHP, f.dMP, f.dAtk, f.dDef, f.dDodge, f.dSkill) = (2000, 5, 300, 100, 30, 0);
                });
                break;
            case "FIGHT5":
                Fight<FIGHT5>(f =>
                {
                    (f.kHP, f.kMP, f.kAtk, f.kDef, f.kDodge, f.kCrit) = (600, 2, 100, 10, 10, 10);
                    (f.dHP, f.dMP, f.dAtk, f.dDef, f.dDodge, f.dSkill) = (1500, 0, 60, 20, 10, 35);
                });
                break;
            case "FIGHT6":
                Fight<FIGHT6>(f =>
                {
                    (f.kHP, f.kMP, f.kAtk, f.kDef, f.kDodge, f.kCrit) = (2000, 5, 100, 50, 10, 10);
                    (f.dHP, f.dMP, f.dAtk, f.dDef, f.dDodge, f.dSkill) = (1350, 5, 100, 50, 20, 0);
                });
                break;
            case "RealTime":
                // An empty action leaves RealTime on its own field values. Its test expects an
                // enemy at 100 HP.
                Fight<RealTime>(f => { });
                break;
        }
    }

    /// <summary>A title button on an object named after its script, its onClick calling the script.</summary>
    static void Title<T>(Func<T, UnityAction> onClick) where T : MonoBehaviour, new()
    {
        // The object is named after the script type, which is the name a test clicks, as in "click
        // Play".
        var gameObject = new GameObject(typeof(T).Name);
        // The receiver is evaluated before the argument, so Button is added before the script. The
        // listener is the delegate that onClick returns for that new script.
        gameObject.AddComponent<Button>().onClick.AddListener(onClick(gameObject.AddComponent<T>()));
    }

    /// <summary>
    /// A walled map, 10 by 8 tiles. The player starts at (3, 2): the door is below, the item two tiles to
    /// the left, the challenger up and to the left, the NPC two tiles up.
    /// </summary>
    static void Overworld()
    {
        // Kept so it can be handed to the challenger, whose talk zooms it.
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        var background = new GameObject("Background").AddComponent<RawImage>();
        // The Scroller gets the image it moves and its speeds, 0.1 in x and 0.05 in y per second.
        // The background test measures exactly these.
        var scroller = background.gameObject.AddComponent<Scroller>();
        Engine.SetField(scroller, "_img", background);
        Engine.SetField(scroller, "_x", 0.1f);
        Engine.SetField(scroller, "_y", 0.05f);

        // Only the border is wall: x of 0 or 9, or y of 0 or 7. That makes 10 + 10 + 6 + 6 = 32
        // tiles and leaves x 1..8, y 1..6 open, where every other object sits.
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 8; y++)
            {
                if (x == 0 || y == 0 || x == 9 || y == 7) Tile("Wall", x, y, SolidObjectsLayer);
            }
        }

        var dialogBox = new GameObject("DialogBox");
        var dialogText = dialogBox.AddComponent<Text>();
        // Starts inactive, so the box is hidden until a dialog shows it. The tests expect
        // GameObject.Find to miss it again once a dialog closes.
        dialogBox.SetActive(false);
        var dialogManager = new GameObject("DialogManager").AddComponent<DialogManager>();
        Engine.SetField(dialogManager, "dialogBox", dialogBox);
        Engine.SetField(dialogManager, "dialogText", dialogText);
        // At 30 letters a second, the 50-letter greeting needs about 1.7 s. That is why the tests
        // see only part of it after 0.2 s and all of it after 2 s.
        Engine.SetField(dialogManager, "lettersPerSecond", 30);
        Engine.SetField(dialogManager, "typingSound", dialogManager.gameObject.AddComponent<AudioSource>());

        // Layer 0, so neither of the controller's masks matches the player itself.
        var player = Tile("Player", 3, 2, 0);
        player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        controller.MoveSpeed = 5;
        controller.SprintSpeed = 10;
        controller.solidObjectsLayer = 1 << SolidObjectsLayer;
        controller.interactableLayer = 1 << InteractableLayer;
        controller.Src = player.AddComponent<AudioSource>();
        controller.Walk = new AudioClip();
        // GameController gets the same PlayerController instance set up above.
        Engine.SetField(new GameObject("GameController").AddComponent<GameController>(), "playerController", controller);

        // Two tiles above the player: one step up to (3, 3) puts the player directly in front of
        // it.
        Engine.SetField(Tile("NPC", 3, 4, InteractableLayer).AddComponent<NPC>(), "dialog",
            Lines("Hello, traveller. The Lich King waits in the west.", "Take the potion by the wall before you go."));
        Engine.SetField(Tile("Potion", 1, 2, InteractableLayer).AddComponent<Items>(), "dialog",
            Lines("You found an HP potion.", "It goes into your bag."));
        // Directly below the start, so pressing down is blocked and leaves the player facing the
        // door.
        Tile("Door", 3, 1, InteractableLayer).AddComponent<Doors>().sceneName = "House";
        // After stepping up to (3, 3), pressing left is blocked by it and faces it. Its scene,
        // TurnedBasedCombat, is built by Build with the first fight's stats.
        var challenger = Tile("Challenger", 2, 3, InteractableLayer).AddComponent<CHALLENGER>();
        Engine.SetField(challenger, "dialog", Lines("So you want to fight me?", "Then prepare yourself!"));
        Engine.SetField(challenger, "mainCamera", camera);
        Engine.SetField(challenger, "sceneToLoad", "TurnedBasedCombat");
        // The orthographic size the zoom ends at; the test reads exactly 3 after 1.5 s.
        challenger.targetCameraSize = 3;
    }

    /// <summary>An object with a one-tile collider on the given layer.</summary>
    static GameObject Tile(string name, int x, int y, int layer)
    {
        // The layer is set in the initializer, before the collider is added.
        var gameObject = new GameObject(name) { layer = layer };
        // z stays 0 through Vector3's optional third parameter.
        gameObject.transform.position = new Vector3(x, y);
        gameObject.AddComponent<Collider2D>();
        return gameObject;
    }

    /// <summary>
    /// Wraps the lines in a Dialog. The params array is copied into a new List, so later changes to
    /// the array do not reach the dialog.
    /// </summary>
    static Dialog Lines(params string[] lines)
    {
        var dialog = new Dialog();
        Engine.SetField(dialog, "lines", new List<string>(lines));
        return dialog;
    }

    /// <summary>
    /// A fight on an object named after its class. Every Button and Text field gets an object named after the
    /// field; btnAction's onClick calls BtnKnightAction where the class has it, and txtEnemy starts hidden
    /// until the enemy's rage shows it.
    /// </summary>
    static void Fight<T>(Action<T> stats) where T : MonoBehaviour, new()
    {
        var fight = new GameObject(typeof(T).Name).AddComponent<T>();
        // GetFields() returns only public fields. A field whose type is exactly Button or Text
        // gets a fresh object named after the field, which is how the tests click btnAction or
        // read txtAction. Private fields and subclasses of these types are passed over.
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Button)) field.SetValue(fight, new GameObject(field.Name).AddComponent<Button>());
            if (field.FieldType == typeof(Text)) field.SetValue(fight, new GameObject(field.Name).AddComponent<Text>());
        }
        // GetMethod gives null when the class has no public BtnKnightAction, and then btnAction
        // gets no listener here.
        var attack = typeof(T).GetMethod("BtnKnightAction");
        if (attack != null)
        {
            var button = (Button)typeof(T).GetField("btnAction").GetValue(fight);
            // The delegate is bound to this fight instance, so a click calls BtnKnightAction on
            // it.
            button.onClick.AddListener(attack.CreateDelegate<UnityAction>(fight));
        }
        (typeof(T).GetField("txtEnemy")?.GetValue(fight) as Text)?.gameObject.SetActive(false);
        // A loss test expects these same values back after Try again.
        stats(fight);
    }
}
