using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes as a player would: loads them, presses, waits and looks.</summary>
static class play
{
    /// <summary>A first run: no saved preferences, the main menu loaded and one frame run.</summary>
    public static main_menu_1 menu()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Engine.Quitting = false;
        Engine.Log.Clear();
        GameManager1.make_weapon_selection = false;
        main_menu_1.ads_counter = 0;
        InGameGUI.ads_counter = 0;
        InGameGUI.rate_us_iterator = 1;
        loading_text.started = 0;
        level_success.is_effect_completed = true;
        scenes.register();
        SceneManager.LoadScene("main_menu");
        Engine.Step();
        return get<main_menu_1>("menu");
    }

    /// <summary>Loads the level scene for level_no, keeping the saved preferences.</summary>
    public static InGameGUI enter(int level_no)
    {
        GameManager.level_no = level_no;
        SceneManager.LoadScene("1");
        Engine.Step();
        return get<InGameGUI>("ingamegui");
    }

    /// <summary>Loads the level scene for level_no and presses start, keeping the saved preferences.</summary>
    public static InGameGUI begin(int level_no)
    {
        var gui = enter(level_no);
        get<game_starter>("starter").start_the_game();
        return gui;
    }

    /// <summary>A first run straight into a level, past its start panel.</summary>
    public static InGameGUI level(int level_no)
    {
        menu();
        return begin(level_no);
    }

    /// <summary>The object at a path of names such as "success_panel/goal_score", active or not.</summary>
    public static GameObject find(string path)
    {
        IEnumerable<GameObject> found = SceneManager.GetActiveScene().GetRootGameObjects();
        foreach (string name in path.Split('/'))
        {
            found = found.SelectMany(Program.all_below).Where(obj => obj.name == name).ToList();
        }
        return found.First();
    }

    public static T get<T>(string path) => find(path).GetComponent<T>();
    public static string text(string path) => get<Text>(path).text;
    public static bool shown(string path) => find(path).activeInHierarchy;
    public static bool logged(string line) => Engine.Log.Contains(line);
    public static void seconds(float time) => Engine.Step((int)Math.Ceiling(time / Engine.FrameTime));

    /// <summary>Runs frames until this object's scene has been left for a new one.</summary>
    public static void until_left(GameObject old)
    {
        for (int i = 0; i < 200 && old; i++)
        {
            Engine.Step();
        }
        Assert.False(old);
        Engine.Step();
    }

    /// <summary>A star string: index 0 unused, then the given digits, padded to 40.</summary>
    public static string row(string digits) => ("0" + digits).PadRight(40, '0');
}
