using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Drives the game as the example host does: the engine's side, a player's clicks.</summary>
public static class Play
{
    /// <summary>A fresh game: the login screen up, no state left from an earlier test.</summary>
    public static void Login()
    {
        TypeEventSystem.Global.UnRegisterAll();
        QSingleton<PlayerController>.Dispose();
        QSingleton<CardsModel>.Dispose();
        Engine.Echo = false;
        Engine.Start("LoginView");
    }

    /// <summary>From the login screen to the board, set up and idle.</summary>
    public static void Board()
    {
        Login();
        Click("btn_start");
        Engine.Wait(2);
    }

    public static void Click(string path) => Assert.StartsWith("clicked", Engine.Click(path));

    /// <summary>Rolls the die with the GM input set to the given face.</summary>
    public static void Roll(int face)
    {
        Assert.StartsWith("typed", Engine.Type("GM_input", face.ToString()));
        Click("GM_btn");
        Click("btn_dice");
    }

    /// <summary>Steps frames until the condition holds (at most the given seconds of game time).</summary>
    public static void Until(Func<bool> done, float seconds = 30)
    {
        for (int i = 0; i < seconds / Time.deltaTime && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    public static GameObject Node(string path) => Engine.Node(path);

    public static bool Shown(string path) => Engine.Node(path) is GameObject go && go.activeInHierarchy;

    public static string Text(string path) => Engine.Node(path).GetComponent<Text>().text;

    public static int GridIndex => PlayerController.Instance.GridIndex;

    public static int[] Stats => PlayerController.Instance.PlayerProperty;

    public static bool Logged(string part) => Engine.Logs.Any(l => l.Contains(part));

    public static void NoErrors() => Assert.Empty(Engine.Errors);
}
