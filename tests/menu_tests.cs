/*
 * Runs the main menu through play.menu, calling its button methods directly and checking panels,
 * PlayerPrefs, static flags and the log lines the stubs write for played sounds and opened URLs.
 * The remote more-games test serves or refuses its page from a loopback TcpListener, and fetch
 * steps the engine while the background HTTP GET runs. After PlayerPrefs change, the mission panel
 * is switched off and on so that its locks are worked out again.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class menu_tests
{
    /// <summary>
    /// A first run seeds one unlocked level, forty '0' star digits per string, and a screen that
    /// never sleeps (-1).
    /// </summary>
    [Fact]
    public void main_menu_seeds_the_first_run_and_its_buttons_move_between_panels()
    {
        var menu = play.menu();
        Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
        Assert.Equal(new string('0', 40), PlayerPrefs.GetString("stars_value3"));
        Assert.True(play.shown("adv_panel"));
        Assert.Equal(-1, Screen.sleepTimeout);

        // Play swaps the main panel and the flags for the mission panel with a click sound, and
        // enable_all brings both back.
        menu.play_btn_presssed();
        Assert.True(play.shown("mission_panel"));
        Assert.False(play.shown("main_menu_panel"));
        Assert.False(play.shown("decor_flags"));
        Assert.True(play.logged("sound click"));
        menu.back_of_mission_pressed();
        menu.setting_btn_pressed();
        Assert.True(play.shown("settings_panel"));
        menu.back_of_setting_pressed();
        menu.enable_all();
        Assert.True(play.shown("main_menu_panel"));
        Assert.True(play.shown("decor_flags"));
        menu.exit();
        Assert.True(Engine.Quitting);
    }

    /// <summary>
    /// The weapon panel opens in place of adv_panel and clears its flag, and seeding does not
    /// overwrite the saved stars string.
    /// </summary>
    [Fact]
    public void weapon_selection_opens_once_and_saved_progress_is_not_seeded_again()
    {
        play.menu();
        PlayerPrefs.SetString("stars_value1", play.row("3"));
        GameManager1.make_weapon_selection = true;
        SceneManager.LoadScene("main_menu");
        Engine.Step();
        Assert.True(play.shown("weapon_panel"));
        Assert.False(play.shown("adv_panel"));
        Assert.False(GameManager1.make_weapon_selection);
        Assert.Equal(play.row("3"), PlayerPrefs.GetString("stars_value1"));
    }

    /// <summary>
    /// Audio and Music hold "yes" when muted. One sound click mutes and shows the off sprite, and
    /// two music clicks end unmuted.
    /// </summary>
    [Fact]
    public void sound_and_music_buttons_flip_save_and_swap_their_sprite()
    {
        var menu = play.menu();
        menu.setting_btn_pressed();
        Engine.Step();
        menu.sound_clicked(play.find("sound_btn"));
        Assert.Equal("yes", PlayerPrefs.GetString("Audio"));
        Assert.True(GameManager1.isSoundMute);
        Assert.Equal("sound_btn_off", play.get<Image>("sound_btn").sprite.name);
        // Sound is muted now, so the music clicks must play no click.
        Engine.Log.Clear();
        menu.music_clicked(play.find("music_btn"));
        menu.music_clicked(play.find("music_btn"));
        Assert.False(play.logged("sound click"));
        Assert.Equal("no", PlayerPrefs.GetString("Music"));
        Assert.False(GameManager1.isMusicMute);
        Assert.Equal("music_btn_on", play.get<Image>("music_btn").sprite.name);
    }

    [Fact]
    public void store_links_follow_the_platform_they_are_made_for()
    {
        var menu = play.menu();
        menu.rate_us_btn_pressed();
        menu.more_game_pressed();
        menu.open_remote_game();
        Assert.True(play.logged("OpenURL https://play.google.com/store/apps/details?id=com.example.game"));
        Assert.True(play.logged("OpenURL https://play.google.com/store/apps/dev?id=0000000000000000000"));
        Assert.True(play.logged("OpenURL " + links.more_games_link1));

        // The holder stays off while plate_form is set, so the component reads amazon when
        // switched on and rewrites the static links.
        var holder = new GameObject("amazon_links");
        holder.SetActive(false);
        holder.AddComponent<links>().plate_form = links.game_for.amazon;
        holder.SetActive(true);
        Assert.Equal("amzn://apps/android?p=com.example.game", links.rate_us_link);
        Assert.Equal("amzn://apps/android?p=com.example.game&showAll=1", links.more_games_link);
    }

    /// <summary>
    /// Android and Windows open Google Play, iPhone opens the App Store link and Linux opens
    /// nothing, which gives three lines.
    /// </summary>
    [Fact]
    public void open_link_opens_the_store_of_the_platform()
    {
        play.menu();
        var adv = play.get<open_adv_games>("adv_panel");
        foreach (var platform in new[] { RuntimePlatform.Android, RuntimePlatform.WindowsPlayer, RuntimePlatform.IPhonePlayer, RuntimePlatform.LinuxPlayer })
        {
            Application.platform = platform;
            adv.open_link(platform.ToString());
        }
        // This is reset so later code sees the default, Android.
        Application.platform = RuntimePlatform.Android;
        Assert.True(play.logged("OpenURL https://play.google.com/store/apps/details?id=Android"));
        Assert.True(play.logged("OpenURL https://play.google.com/store/apps/details?id=WindowsPlayer"));
        Assert.True(play.logged("OpenURL itms-apps://itunes.apple.com/app/idIPhonePlayer"));
        Assert.Equal(3, Engine.Log.FindAll(line => line.StartsWith("OpenURL")).Count);
    }

    [Fact]
    public void remote_more_games_link_is_kept_when_the_fetch_fails_and_set_from_the_page()
    {
        play.menu();
        links.more_games_link1 = "before";
        // Binding to port 0 picks a free port, and stopping at once leaves nothing to answer, so
        // the GET fails and the link keeps "before".
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        string page = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
        server.Stop();
        fetch(page);
        Assert.Equal("before", links.more_games_link1);

        server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        page = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
        // The server answers one request with a 10-byte body that matches its Content-Length, and
        // that body becomes the new link.
        var answer = Task.Run(() =>
        {
            using var client = server.AcceptTcpClient();
            var stream = client.GetStream();
            stream.Read(new byte[4096]);
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 10\r\nConnection: close\r\n\r\nmarket://x"));
        });
        fetch(page);
        server.Stop();
        Assert.Equal("market://x", links.more_games_link1);
    }

    /// <summary>
    /// serverUrl is private, so it is set by reflection before the first Engine.Step. Up to 100
    /// steps, 20 ms apart (about 2 s), end early once the link leaves "before".
    /// </summary>
    static void fetch(string page)
    {
        var remote = new GameObject("remote").AddComponent<remote_more_games>();
        typeof(remote_more_games).GetField("serverUrl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(remote, page);
        for (int i = 0; i < 100 && links.more_games_link1 == "before"; i++)
        {
            Engine.Step();
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void missions_open_from_the_stars_saved_over_all_levels()
    {
        var menu = play.menu();
        menu.play_btn_presssed();
        Assert.True(play.shown("mission_1"));
        Assert.True(play.shown("mission_2_locked"));

        // 114 stars over indexes 1 to 30, with digits at 0 and 31 that are not counted.
        PlayerPrefs.SetString("stars_value1", "9" + new string('3', 30) + "9");
        // The threes give 90 and the 24 ones in stars_value2 give 24, so 114 stars keep mission 2
        // locked; one more star, 115, opens it.
        PlayerPrefs.SetString("stars_value2", play.row(new string('1', 24)));
        var missions = play.get<mission_sel_locking>("mission_panel");
        Assert.Equal(114, missions.cal_stars());
        // Switching the panel off and on works the locks out again.
        play.find("mission_panel").SetActive(false);
        play.find("mission_panel").SetActive(true);
        Assert.True(play.shown("mission_2_locked"));

        PlayerPrefs.SetString("stars_value3", play.row("1"));
        play.find("mission_panel").SetActive(false);
        play.find("mission_panel").SetActive(true);
        Assert.True(play.shown("mission_2"));
        Assert.True(play.shown("mission_3_locked"));

        // 26 fours and a 2 add 106 stars, 220 in all, which opens mission 3.
        PlayerPrefs.SetString("stars_value3", play.row(new string('4', 26) + "2"));
        play.find("mission_panel").SetActive(false);
        play.find("mission_panel").SetActive(true);
        Assert.True(play.shown("mission_3"));
    }

    /// <summary>
    /// Mission 1 holds levels 31 to 60. With 35 unlocked, button 5 is open and button 6 locked, and
    /// row "32" gives level 31 three stars and level 32 two.
    /// </summary>
    [Fact]
    public void picking_a_mission_shows_its_open_levels_with_stars_and_picking_a_level_sets_it()
    {
        var menu = play.menu();
        PlayerPrefs.SetInt("levels_unlocked", 35);
        PlayerPrefs.SetString("stars_value2", play.row("32"));
        menu.play_btn_presssed();
        menu.mission_btn_pressed(1);
        Assert.False(play.logged("ad shown"));
        Assert.True(play.shown("level_5"));
        Assert.True(play.shown("level_6_locked"));
        Assert.False(play.shown("level_6"));
        Assert.True(play.shown("level_1/star_3"));
        Assert.True(play.shown("level_2/star_2"));
        Assert.False(play.shown("level_2/star_3"));

        // Button 5 of mission 1 sets level 35, which is 30 + 5.
        menu.level_btn_pressed(5);
        Assert.Equal(35, GameManager.level_no);
        Assert.True(play.shown("weapon_panel"));
    }

    /// <summary>
    /// With 35 unlocked, mission 0 (levels 1-30) is all open and mission 2 (levels 61-90) all
    /// locked. Unlike mission 1, picking mission 2 shows an ad.
    /// </summary>
    [Fact]
    public void an_earlier_mission_is_all_open_a_later_one_all_locked_and_later_picks_show_an_ad()
    {
        var menu = play.menu();
        PlayerPrefs.SetInt("levels_unlocked", 35);
        menu.play_btn_presssed();
        menu.mission_btn_pressed(0);
        Assert.True(play.shown("level_30"));
        menu.back_of_level_selection_pressed();
        Assert.True(play.shown("mission_panel"));
        menu.mission_btn_pressed(2);
        Assert.True(play.logged("ad shown"));
        Assert.True(play.shown("level_1_locked"));
        Assert.False(play.shown("level_1"));
    }

    /// <summary>
    /// Before loading starts, eight steps already show the first dot and the tip text.
    /// </summary>
    [Fact]
    public void loading_screen_fills_holds_at_99_for_15_frames_then_says_done_and_switches()
    {
        play.menu();
        var loading = play.find("loading");
        loading.SetActive(true);
        Engine.Step(8);
        Assert.Equal("LOADING .", play.text("loading_string"));
        Assert.Equal("aim for the centre ring", play.get<Text>("tip").text);
        Assert.True(play.shown("tip"));

        loading.SendMessage("start_loading", "1");
        var shown = new System.Collections.Generic.List<string>();
        // The loop is capped at 100 steps. The last entry is read after the scene switch, so
        // "Done" is the entry before it, and it follows exactly 15 frames at 99%.
        while (SceneManager.GetActiveScene().name == "main_menu" && shown.Count < 100)
        {
            Engine.Step();
            shown.Add(play.text("percentage"));
        }
        Assert.Equal("1", SceneManager.GetActiveScene().name);
        Assert.Equal("0%", shown[0]);
        Assert.Equal(15, shown.FindAll(text => text == "99%").Count);
        Assert.Equal("Done", shown[shown.Count - 2]);
    }
}
