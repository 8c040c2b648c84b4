/*
 * Runs the start of the game: the loading scene with its tip and progress bar handing over to the
 * main menu, and the console entry point answering a first command. The loading scene is built
 * with GameScene.BuildLoading and driven by EngineHost frames. The entry point runs with Console
 * input and output swapped and then restored.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoadingScreenShowsTipFollowsTheLevelAndEndsOnTheMainMenu()
    {
        World.Reset();
        GameScene.BuildLoading();
        LoadGame loader = World.Find<LoadGame>();
        // After one frame a tip is shown. The bar's clip width then has to grow from one frame to
        // the next.
        EngineHost.RunFrame();
        Assert.NotEqual("", loader.loadingText.text);
        EngineHost.RunFrame();
        float early = loader.loadingBar.ClipRect.width;
        EngineHost.RunFrame();
        Assert.True(loader.loadingBar.ClipRect.width > early);

        EngineHost.RunSeconds(1f);
        // After a second the loader is destroyed, which its Unity-style null comparison shows, and
        // the main menu takes over with its preloader showing.
        Assert.True(loader == null);
        Assert.True(World.Showing<MenuMain2>());
        MenuMain2 main = World.Find<MenuMain2>();
        Assert.True(main.Preloader.activeSelf);

        // The preloader clears within seven more seconds.
        EngineHost.RunSeconds(7f);
        Assert.False(main.Preloader.activeSelf);
        // With no run saved only Tap To Play and Settings slide in.
        Assert.True(Commands.OnScreen(main.TapToPlayObject) && Commands.OnScreen(main.SettingsObject));
        GameObject[] others = { main.DailyObject, main.FriendsObject, main.CharactersObject, main.ShopObject, main.FreeButtonObject, main.MysteryCards.gameObject };
        // With no run saved, none of these buttons may be on screen.
        Assert.DoesNotContain(others, Commands.OnScreen);
        Assert.Empty(World.Exceptions());
    }

    [Fact]
    public void TheStartShowsOnlyTheMainMenuToTheFirstCommand()
    {
        string folder = World.Reset();
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var printed = new StringWriter();
        // A single "screen" command is fed in, and Main reads until input ends. The console is
        // restored in finally so that other tests print normally.
        Console.SetIn(new StringReader("screen\n"));
        Console.SetOut(printed);
        try
        {
            Program.Main(new[] { "--data", folder });
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        // The output ends with the echoed command and a screen listing that holds only MenuMain2.
        Assert.EndsWith("> screen\nMenuMain2:\n", printed.ToString());
    }
}
