// Runs the example's start with typed commands, as a player would, from a fresh save.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    // What a new run of the program starts with: no save, and the statics as a fresh process has them.
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Engine.quit = false;
        GameGUI.isPause = false;
        GameGUI.ScoreInt = 0;
        RCC_MobileButtons.index = 0;
        RenderSettings.skybox = null;
    }

    /// <summary>Starts the example, types the commands and gives back all that it printed.</summary>
    protected static string Run(params string[] commands)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader(string.Join("\n", commands)));
        Program.Main();
        return output.ToString();
    }

    protected static GameObject Find(string name) => Engine.objects.Single(gameObject => gameObject.name == name);

    protected static bool Shown(string name) => Find(name).activeSelf;
}
