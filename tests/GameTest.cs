using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh on scene 0 with empty PlayerPrefs, plays it with the start's
/// commands, and reads what the objects show and what was written to standard output.
/// </summary>
public abstract class GameTest : System.IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = System.Console.Out;

    protected GameTest()
    {
        System.Console.SetOut(output);
        Scenes.Start(null);
    }

    public void Dispose()
    {
        System.Console.SetOut(console);
    }

    protected string Output => output.ToString();

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    protected static void ToMenu()
    {
        Run("wait 2.5", "click MoveToScene GivePermission", "wait 0.5");
    }

    protected static void ToArena(int level)
    {
        ToMenu();
        Run("click MoveToScene ChangeScene 2", "wait 1.5", "set GameplayHandler TCS_GameplayHandler.CurrentLevel " + level, "click GameplayHandler StartGame");
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string Label(string name) => Find(name).GetComponent<Text>().text;

    protected static TCS_PlayerHandler Player => Object.FindObjectOfType<TCS_PlayerHandler>();

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
}
