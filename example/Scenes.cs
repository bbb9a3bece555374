/*
 * Registers the build's twelve scenes with Player, each paired with code that creates its objects
 * and wires the scripts' public fields to them. Every object built here adds itself to Player's
 * list as it is constructed. Player.Load clears that list, runs the layout and then wakes the
 * active scripts, so a layout's objects make up the whole scene. Objects made inactive stay out of
 * Scripts and GameObject.Find until something activates them. All ten levels share one layout and
 * differ only in name and index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out each scene of the build as the scene holds it: the objects the scripts look up, the
/// panels they switch and every public field of each script wired.
/// </summary>
public static class Scenes
{
    /// <summary>The build's scenes in order: MainMenu, Evnironment Selection, Level1 to Level10.</summary>
    public static void Build()
    {
        // A new list is made on each call, so Build, which Program.Open runs before every load,
        // never adds the scenes twice; the environment selection scene is laid out empty.
        Player.Scenes = new List<(string, Action)> { ("MainMenu", MainMenu), ("Evnironment Selection", () => { }) };
        for (int level = 1; level <= 10; level++)
        {
            // Level N lands at index N + 1, which the tests' Play(N) relies on.
            Player.Scenes.Add(("Level" + level, Level));
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.SetActive(active);
        return obj;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static (GameObject, Slider, Text) LoadingPanel(GameObject parent)
    {
        // The panel starts inactive, so its slider and text are hidden and GameObject.Find cannot
        // reach them until the panel is shown.
        GameObject panel = Make("Loading", parent, false);
        return (panel, Make<Slider>("LoadingSlider", panel), Make<Text>("LoadingText", panel));
    }

    static void Ads()
    {
        GameObject ads = Make("Ads");
        ads.AddComponent<AdsCalling>();
        ads.AddComponent<FacebookADS>().PlacementId = "YOUR_PLACEMENT_ID";
        ads.AddComponent<GoogleMobileAdsDemoScript>();
    }

    static void MainMenu()
    {
        GameObject canvas = Make("Canvas");
        GameObject mainMenu = Make("MainMenu", canvas);
        GameObject levels = Make("LevelSelection", canvas, false);
        GameObject buses = Make("BusSelection", canvas, false);

        // Both scripts on the canvas get the same three panel objects, so a switch made by one
        // shows in the panels the other sees.
        MainMenuScriptNew menu = canvas.AddComponent<MainMenuScriptNew>();
        menu.mainMenu = mainMenu;
        menu.LevelSelection = levels;
        menu.BusSelection = buses;
        menu.MainMenuButtons = Make("MainMenuButtons", mainMenu);
        menu.RateUsDialog = Make("RateUsDialog", canvas);
        menu.ExitDialog = Make("ExitDialog", canvas);

        LevelSelectionScript selection = canvas.AddComponent<LevelSelectionScript>();
        selection.mainMenu = mainMenu;
        selection.LevelSelection = levels;
        selection.BusSelection = buses;
        selection.locks = Enumerable.Range(1, 10).Select(i => Make("Lock" + i, levels)).ToArray();

        // The bus selection panel's play buttons load a level.
        LoadingScene loading = buses.AddComponent<LoadingScene>();
        (loading.LoadingObject, loading.sliders, loading.txt) = LoadingPanel(buses);

        Make<AudioSource>("buttonclick");
        Make<BGScript>("BG");
        Ads();
    }

    static void Level()
    {
        GameplayScript game = Make<GameplayScript>("GameManager");
        game.LevelTime = 60;
        game.TimeText = Make<Text>("TimeText");
        game.TimeText.text = "1 : 00";
        game.cashh = Make<Text>("CashText");
        game.GameButtons = new[] { Make("LeftButton"), Make("RightButton"), Make("SteeringWheel") };
        game.ssound = Make<AudioSource>("LevelMusic").gameObject;
        game.plzwait = Make("PleaseWait", null, false);
        game.GameFailDialog = Make("GameFailDialog", null, false);
        game.GameCompleteDialog = Make("GameCompleteDialog", null, false);

        ObjectiveDialogScript objective = Make<ObjectiveDialogScript>("ObjectiveDialog");
        objective.ObjectiveDialog = objective.gameObject;
        objective.txt = Make("ObjectiveText");

        // A disabled image counts as not shown, both on the screen and in the tests, though its
        // object stays active and findable.
        Make<Image>("failImg").enabled = false;
        Make<Image>("completeImg").enabled = false;
        Make<AudioSource>("LevelFailSound");
        Make<AudioSource>("LevelCompleteSound");

        // Restart and home on the fail dialog, home and the next level on the complete dialog.
        game.GameFailDialog.AddComponent<GameFailScript>();
        game.GameCompleteDialog.AddComponent<GameFailScript>();
        // This loading panel sits at the root, not under the dialog, so its visibility does not
        // depend on the dialog being active.
        LoadingScene1 loading = game.GameCompleteDialog.AddComponent<LoadingScene1>();
        (loading.LoadingObject, loading.sliders, loading.txt) = LoadingPanel(null);

        Make<PauseMenuScript>("PauseMenu");
        Ads();
    }
}
