using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: loads a scene, runs the frames and feeds the keys and clicks of typed commands, and tells
/// what the screen shows.
/// </summary>
public static class Host
{
    /// <summary>The frame step, 50 frames a second.</summary>
    public const float Step = 0.02f;

    public const string Commands = "up, down, left, right, sprint <direction>, e, wait <seconds>, click <object name>";

    /// <summary>Loads the scene and runs frames until it has started.</summary>
    public static void Start(string scene)
    {
        Engine.BuildScene = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.RunFrame(Step);
        Engine.RunFrame(Step);
    }

    /// <summary>Runs one command and its frames; false for a command it doesn't know.</summary>
    public static bool Run(string command)
    {
        var words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        int scene = SceneManager.GetActiveScene().handle;
        switch (words[0])
        {
            case "up":
            case "down":
            case "left":
            case "right":
                Walk(words[0]);
                break;
            case "sprint":
                Engine.Press(KeyCode.LeftShift);
                Walk(words[1]);
                Engine.Release(KeyCode.LeftShift);
                break;
            case "e":
                Engine.Press(KeyCode.E);
                Engine.RunFrame(Step);
                Engine.Release(KeyCode.E);
                break;
            case "wait":
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step);
                for (int i = 0; i < frames; i++) Engine.RunFrame(Step);
                break;
            case "click":
                var button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button != null) Engine.Click(button);
                Engine.RunFrame(Step);
                break;
            default:
                return false;
        }
        // A scene loaded at the end of the last frame shows once it has started.
        if (SceneManager.GetActiveScene().handle != scene) Engine.RunFrame(Step);
        return true;
    }

    /// <summary>Holds the arrow until the player's step has ended: the walk sound plays while it lasts.</summary>
    static void Walk(string direction)
    {
        var arrow = direction switch
        {
            "up" => KeyCode.UpArrow,
            "down" => KeyCode.DownArrow,
            "left" => KeyCode.LeftArrow,
            _ => KeyCode.RightArrow,
        };
        var player = UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
        Engine.Press(arrow);
        do Engine.RunFrame(Step); while (player != null && player.Src.isPlaying);
        Engine.Release(arrow);
    }

    /// <summary>
    /// The scene's name, every active Text and Button, the player's tile, the camera's size and each RawImage's
    /// offset.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine($"== {SceneManager.GetActiveScene().name}");
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine($"{text.gameObject.name}: {text.text}");
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name + (b.interactable ? "" : " (off)"));
        if (buttons.Any()) Console.WriteLine("buttons: " + string.Join(", ", buttons));
        foreach (var player in UnityEngine.Object.FindObjectsOfType<PlayerController>())
            Console.WriteLine($"player at ({player.transform.position.x}, {player.transform.position.y})");
        foreach (var camera in UnityEngine.Object.FindObjectsOfType<Camera>()) Console.WriteLine($"camera size {camera.orthographicSize}");
        foreach (var image in UnityEngine.Object.FindObjectsOfType<RawImage>())
            Console.WriteLine($"{image.gameObject.name} offset ({image.uvRect.position.x:0.####}, {image.uvRect.position.y:0.####})");
    }
}
