/*
 * Plays the Overworld map through key presses and waits, then checks tile positions, dialog text,
 * loaded scene, camera size and background scroll. Tests move with Play steps such as "up" or "e".
 * Some press and release keys through Engine directly to hold one key while another acts.
 * Engine.RunFrame runs one frame at a time so that state in the middle of a step can be read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Playing;

/// <summary>The Overworld map: the player at (3, 2), the door below, the item at (1, 2), the challenger at (2, 3),
/// the NPC at (3, 4).</summary>
public class OverworldTests
{
    const string Greeting = "Hello, traveller. The Lich King waits in the west.";

    /// <summary>
    /// Read fresh on each use, so it always gives the player's current position.
    /// </summary>
    static Vector3 Tile => Find<PlayerController>("Player").transform.position;

    [Fact]
    public void An_arrow_moves_the_player_one_tile_and_LeftShift_sprints()
    {
        Host.Start("Overworld");
        var player = Find<PlayerController>("Player");
        int start = Time.frameCount;
        Engine.Press(KeyCode.RightArrow);
        Engine.RunFrame(Host.Step);
        // One frame into the step, the walk sound plays and the animator has moveX 1 and isMoving
        // set.
        Assert.True(player.Src.isPlaying);
        Assert.True(player.GetComponent<Animator>().GetBool("isMoving"));
        Assert.Equal(1, player.GetComponent<Animator>().GetFloat("moveX"));
        Play("right");
        int walk = Time.frameCount - start;
        Assert.Equal(new Vector3(4, 2), Tile);
        Assert.False(player.Src.isPlaying);

        start = Time.frameCount;
        Play("sprint right");
        Assert.Equal(new Vector3(5, 2), Tile);
        // Sprint speed 10 against walk speed 5 must finish one tile in fewer frames than the walk
        // took.
        Assert.InRange(Time.frameCount - start, 1, walk - 1);
    }

    [Fact]
    public void Walls_and_interactables_block_the_step_and_horizontal_input_wins()
    {
        Host.Start("Overworld");
        // The door at (3, 1) blocks this step.
        Play("down");
        Assert.Equal(new Vector3(3, 2), Tile);
        Engine.Press(KeyCode.UpArrow);
        // With up held as well, only the horizontal move happens, giving (4, 2).
        Play("right");
        Engine.Release(KeyCode.UpArrow);
        Assert.Equal(new Vector3(4, 2), Tile);
        // The first down reaches (4, 1); the wall at (4, 0) stops the second.
        Play("down", "down");
        Assert.Equal(new Vector3(4, 1), Tile);
    }

    [Fact]
    public void E_facing_an_NPC_types_its_lines_one_after_another_and_closes_the_box()
    {
        Host.Start("Overworld");
        var typing = Find<AudioSource>("DialogManager");
        Play("up", "e");
        Assert.Equal("H", Text("DialogBox"));
        Play("wait 0.2");
        Assert.True(typing.isPlaying);
        // xUnit takes the expected prefix first, so this asserts that the box text is a prefix of
        // the greeting.
        Assert.StartsWith(Text("DialogBox"), Greeting);
        Assert.InRange(Text("DialogBox").Length, 2, Greeting.Length - 1);
        Play("wait 2");
        Assert.Equal(Greeting, Text("DialogBox"));
        Assert.False(typing.isPlaying);
        Play("e", "wait 2");
        Assert.Equal("Take the potion by the wall before you go.", Text("DialogBox"));
        Play("e");
        Assert.Null(GameObject.Find("DialogBox"));
    }

    [Fact]
    public void A_dialog_holds_the_player_E_skips_no_typing_line_and_the_next_talk_starts_over()
    {
        Host.Start("Overworld");
        // The second e comes while the line is still typing and does not skip it.
        Play("up", "e", "e");
        Assert.StartsWith(Text("DialogBox"), Greeting);
        // The player stays at (3, 3) while the dialog is open.
        Play("right");
        Assert.Equal(new Vector3(3, 3), Tile);
        Play("wait 2", "e", "wait 2", "e", "right");
        Assert.Equal(new Vector3(4, 3), Tile);
        // The step up is blocked by the NPC and faces it, and the talk starts over from the first
        // letter.
        Play("left", "up", "e");
        Assert.Equal("H", Text("DialogBox"));
    }

    [Fact]
    public void Picking_up_an_item_shows_its_dialog_and_takes_it_off_the_map()
    {
        Host.Start("Overworld");
        // The step left reaches (2, 2), facing the potion at (1, 2).
        Play("left", "e");
        Assert.Equal("Y", Text("DialogBox"));
        Assert.Null(GameObject.Find("Potion"));
        Play("wait 1", "e", "wait 1", "e", "left");
        // With the potion gone, its tile can be walked onto.
        Assert.Equal(new Vector3(1, 2), Tile);
    }

    [Fact]
    public void A_door_loads_its_scene()
    {
        Host.Start("Overworld");
        Play("down", "e");
        Assert.Equal("House", Scene);
    }

    [Fact]
    public void A_door_without_a_scene_name_does_nothing()
    {
        Host.Start("Overworld");
        Find<Doors>("Door").sceneName = "";
        Play("down", "e", "wait 0.1");
        Assert.Equal("Overworld", Scene);
        Assert.Null(GameObject.Find("DialogBox"));
    }

    [Fact]
    public void A_challenger_zooms_the_camera_and_loads_its_scene_once_the_last_line_is_dismissed()
    {
        Host.Start("Overworld");
        var camera = Find<Camera>("Main Camera");
        // The step up reaches (3, 3), and left is blocked by the challenger at (2, 3). Halfway
        // through the zoom, the size lies strictly between its ends.
        Play("up", "left", "e", "wait 0.5");
        Assert.InRange(camera.orthographicSize, 3.01f, 4.99f);
        Assert.Equal("S", Text("DialogBox").Substring(0, 1));
        Play("wait 1");
        Assert.Equal(3, camera.orthographicSize);
        Play("e", "wait 2");
        // The scene stays until the last line is dismissed.
        Assert.Equal("Overworld", Scene);
        Play("e");
        Assert.Equal("TurnedBasedCombat", Scene);
    }

    [Fact]
    public void The_background_scrolls_by_its_speed_times_the_time_passed()
    {
        Host.Start("Overworld");
        var image = Find<RawImage>("Background");
        var start = image.uvRect.position;
        Play("wait 1");
        // After 1 s the offsets have moved by exactly the speeds set in Scenes, within 4 decimal
        // places.
        Assert.Equal(start.x + 0.1f, image.uvRect.position.x, 4);
        Assert.Equal(start.y + 0.05f, image.uvRect.position.y, 4);
        Assert.Equal(Vector2.one, image.uvRect.size);
    }
}
