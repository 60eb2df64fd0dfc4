using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared, so the tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tests read from the scene that the example plays.</summary>
static class Playing
{
    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The component T on the active object of that name.</summary>
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) => Find<Text>(name).text;

    /// <summary>Whether the button is shown and can be clicked.</summary>
    public static bool On(string button) => GameObject.Find(button)?.GetComponent<Button>().interactable == true;

    public static void Play(params string[] commands)
    {
        foreach (var command in commands) Assert.True(Host.Run(command), command);
    }

    /// <summary>A fight class's stat, for the tests that run over several fight classes.</summary>
    public static int Stat(string fight, string name)
    {
        var behaviour = Find<MonoBehaviour>(fight);
        return (int)behaviour.GetType().GetField(name).GetValue(behaviour);
    }

    public static void SetStats(string fight, params (string name, int value)[] stats)
    {
        foreach (var (name, value) in stats) Engine.SetField(Find<MonoBehaviour>(fight), name, value);
    }

    /// <summary>Seeds Random so that its next rolls of Random.Range(1, max) pass the given checks in turn.</summary>
    public static void Rolls(int max, params Func<int, bool>[] wanted)
    {
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (wanted.All(w => w(UnityEngine.Random.Range(1, max))))
            {
                UnityEngine.Random.InitState(seed);
                return;
            }
        }
    }
}
