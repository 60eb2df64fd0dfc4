/*
 * Clicks each title button by its object name and checks which scene loads. For Exit, it also
 * checks the console log and the quit flag.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Playing;

public class MenuTests
{
    [Theory]
    [InlineData("Play", "Cutscene")]
    [InlineData("Easteregg1", "Easteregg1")]
    [InlineData("Easteregg2", "Easteregg2")]
    [InlineData("Easteregg3", "Easteregg3")]
    [InlineData("bruh", "Scene2AfterWir")]
    [InlineData("goback", "WIR_FIGHT")]
    public void A_title_button_loads_its_scene(string button, string scene)
    {
        Host.Start("Menu");
        Play("click " + button);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void Exit_logs_and_quits()
    {
        Host.Start("Menu");
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Assert.False(Engine.HasQuit);
            Play("click Exit");
        }
        finally
        {
            // Restored in finally, so a failing assertion does not leave Console.Out redirected
            // for later tests.
            Console.SetOut(console);
        }
        Assert.Equal("Exiting application...", log.ToString().Trim());
        Assert.True(Engine.HasQuit);
    }
}
