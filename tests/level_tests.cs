/*
 * Plays levels through the play helpers and the stubbed engine, calling InGameGUI, game_starter,
 * level_success and nec_selection methods in place of button presses, then checking shown objects,
 * label text and PlayerPrefs. Game time moves as a test calls Engine.Step or play.seconds, so
 * timed panels, stars, fades and the clock change between those calls. GameManager.level_no,
 * Time.timeScale and GameManager1.isSoundMute are static and keep any value a test gives them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class level_tests
{
    /// <summary>
    /// Level 2 opens paused behind its start panel. Starting it unfreezes time and shows the
    /// crosshair, but firing waits out the first 0.35 s.
    /// </summary>
    [Fact]
    public void a_level_is_built_frozen_behind_its_start_panel_until_started()
    {
        play.menu();
        var gui = play.enter(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("2", play.text("start_panel/level"));
        Assert.Equal("45", play.text("start_panel/goal_score"));
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("shooting_target").Length);
        Assert.False(play.shown("crosshair"));

        play.get<game_starter>("starter").start_the_game();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(play.shown("start_panel"));
        Assert.True(play.shown("crosshair"));
        Assert.False(gui.can_fire);
        play.seconds(0.35f);
        Assert.True(gui.can_fire);

        // Played as it is: the environment already stands in the scene.
        var starter = play.find("starter");
        // With the starter off, its copy starts off too, so play_it_is and the emptied label are
        // set before the copy runs.
        starter.SetActive(false);
        starter.GetComponent<game_starter>().play_it_is = true;
        var tryout = ((GameObject)Object.Instantiate(starter, starter.transform.position, Quaternion.identity)).GetComponent<game_starter>();
        // The label is emptied so that the 45 read after one step can only come from the copy's
        // own start-up.
        tryout.require_score_text.text = "";
        tryout.enabled = true;
        tryout.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal("45", tryout.require_score_text.text);
    }

    /// <summary>
    /// Levels 0 and 7 both fall back to level 1, whose goal is 30.
    /// </summary>
    [Fact]
    public void level_0_and_an_unmade_level_fall_back_to_level_1_and_the_game_starts_once()
    {
        foreach (int level_no in new[] { 0, 7 })
        {
            play.menu();
            play.enter(level_no);
            Assert.Equal(1, GameManager.level_no);
            Assert.Equal("30", play.text("start_panel/goal_score"));
        }
        var starter = play.get<game_starter>("starter");
        starter.start_the_game();
        // After timeScale is changed to 0.5, a second start_the_game leaves it alone, so starting
        // runs only once.
        Time.timeScale = 0.5f;
        starter.start_the_game();
        Assert.Equal(0.5f, Time.timeScale);
    }

    /// <summary>
    /// Level 1 has a goal of 30 and five bullets, so one 10-point hit and one shot give 10/30, two
    /// bonus bullets and four bullets left.
    /// </summary>
    [Fact]
    public void scoring_counts_bullets_and_the_clock_then_the_required_score_wins()
    {
        var gui = play.level(1);
        gui.add_score(10);
        gui.bullet_shooted();
        Assert.Equal("10/30", play.text("score"));
        Assert.Equal("2", play.text("bonus_bullets"));
        Assert.Equal("4", play.text("bullets_left"));
        // One step already shows 00:59 because the clock shows whole seconds rounded down, so 60 s
        // minus one frame reads as 59.
        Engine.Step();
        Assert.Equal("00:59", play.text("clock"));
        gui.add_score(10);
        gui.add_score(10);
        Assert.True(play.shown("success_panel"));
        Assert.False(play.shown("ingame_panel"));
    }

    /// <summary>
    /// Bonuses add up: 11 points give 3, 10 give 2, 9 give 1 and 8 give none, so the label runs 3,
    /// 5, 6, 6.
    /// </summary>
    [Fact]
    public void bonus_bullets_are_3_above_10_then_2_1_and_none()
    {
        var gui = play.level(3);
        foreach (var (hit, bonus) in new[] { (11, "3"), (10, "5"), (9, "6"), (8, "6") })
        {
            gui.add_score(hit);
            Assert.Equal(bonus, play.text("bonus_bullets"));
        }
    }

    /// <summary>
    /// With two bullets left, a total of 10 leaves 20, which is two tens the bullets can still
    /// make. A total of 5 leaves 25, which is two tens plus 5 and cannot be made, so the level is
    /// lost at once.
    /// </summary>
    [Fact]
    public void a_level_is_lost_early_only_when_the_tens_left_need_every_bullet_and_a_remainder()
    {
        var gui = play.level(1);
        for (int i = 0; i < 3; i++) gui.bullet_shooted();
        gui.add_score(10);
        Assert.False(play.shown("fail_panel"));
        gui = play.level(1);
        for (int i = 0; i < 3; i++) gui.bullet_shooted();
        gui.add_score(5);
        Assert.True(play.shown("fail_panel"));
    }

    /// <summary>
    /// With no bullets left, the last score still decides: 20 + 10 wins and 20 + 5 loses.
    /// </summary>
    [Fact]
    public void the_last_bullet_wins_or_loses_on_the_score()
    {
        var gui = play.level(1);
        gui.add_score(20);
        for (int i = 0; i < 5; i++) gui.bullet_shooted();
        Assert.False(play.shown("shoot_btn"));
        gui.add_score(10);
        Assert.True(play.shown("success_panel"));

        gui = play.level(1);
        gui.add_score(20);
        for (int i = 0; i < 5; i++) gui.bullet_shooted();
        gui.add_score(5);
        Assert.True(play.shown("fail_panel"));
    }

    /// <summary>
    /// A shot with no target left fails the level only after the 0.35 s that follow it. Level 3's
    /// clock runs out within 41 s.
    /// </summary>
    [Fact]
    public void a_shot_with_no_target_left_loses_a_short_score_and_so_does_running_out_of_time()
    {
        var gui = play.level(1);
        foreach (var target in GameObject.FindGameObjectsWithTag("shooting_target")) Object.Destroy(target);
        gui.bullet_shooted();
        Assert.False(play.shown("fail_panel"));
        play.seconds(0.35f);
        Assert.True(play.shown("fail_panel"));

        play.level(3);
        play.seconds(41f);
        Assert.True(play.shown("fail_panel"));
    }

    /// <summary>
    /// The stubbed deltaTime is frame time times timeScale, so at 0 the clock holds at 01:00. After
    /// resume, 1.5 s take 60 to 58.5, shown as 00:58.
    /// </summary>
    [Fact]
    public void pause_freezes_the_level_and_resume_goes_on()
    {
        var gui = play.level(1);
        gui.paused_btn_pressed();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(play.shown("pause_panel"));
        Assert.True(play.shown("ad_banner"));
        play.seconds(2f);
        Assert.Equal("01:00", play.text("clock"));
        gui.resume_pressed();
        play.seconds(1.5f);
        Assert.Equal("00:58", play.text("clock"));
        Assert.False(play.shown("pause_panel"));
    }

    /// <summary>
    /// Each button is followed by play.until_left and a fresh lookup of the gui, because the old
    /// one goes with its scene.
    /// </summary>
    [Fact]
    public void restart_home_next_and_start_play_leave_the_level_for_the_right_scene()
    {
        var gui = play.level(1);
        gui.restart_btn_pressed();
        play.until_left(gui.gameObject);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
        Assert.True(play.shown("start_panel"));

        gui = play.get<InGameGUI>("ingamegui");
        gui.start_play();
        play.until_left(gui.gameObject);
        Assert.True(play.shown("start_panel"));

        gui = play.get<InGameGUI>("ingamegui");
        gui.next_button_pressed();
        play.until_left(gui.gameObject);
        Assert.Equal(2, GameManager.level_no);
        Assert.True(play.shown("weapon_panel"));

        gui = play.level(1);
        gui.home_btn_pressed();
        play.until_left(gui.gameObject);
        Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
        Assert.True(play.shown("adv_panel"));
    }

    /// <summary>
    /// A win pays coins and saves 4 stars at index 1 of stars_value1 at once; the six bonus bullets
    /// come from two per 10-point hit. The stars, the next button and the rewards show only after 6
    /// s.
    /// </summary>
    [Fact]
    public void a_win_pays_coins_unlocks_rewards_ticks_stars_and_shows_the_buttons()
    {
        var gui = play.level(1);
        for (int i = 0; i < 3; i++) gui.add_score(10);
        // 30 score + 3 high hits + 6 bonus bullets x 2 + 60 s left.
        Assert.Equal(105, PlayerPrefs.GetInt("total_coins"));
        Assert.Equal("105", play.text("coins"));
        Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
        Assert.Equal('4', PlayerPrefs.GetString("stars_value1")[1]);
        Assert.True(play.shown("tick_time"));
        Assert.False(play.shown("star_1"));
        Assert.False(play.shown("reward_panel"));

        play.seconds(6f);
        Assert.Equal(1f, play.get<Image>("tick_time").fillAmount);
        Assert.True(play.shown("star_4"));
        Assert.True(play.shown("next_btn"));
        Assert.True(play.shown("reward_panel"));
        Assert.Equal("1", play.text("air_strikes_won"));
        Assert.Equal(1, PlayerPrefs.GetInt("medic_pack_count"));
        gui.reward_okay_pressed();
        Assert.False(play.shown("reward_panel"));
    }

    /// <summary>
    /// Clearing a level below the highest unlocked one leaves levels_unlocked alone. Level 2,
    /// cleared with five 9s for its goal of 45, unlocks level 3 but grants no reward.
    /// </summary>
    [Fact]
    public void only_clearing_the_highest_level_unlocks_and_only_set_levels_reward()
    {
        play.menu();
        PlayerPrefs.SetInt("levels_unlocked", 3);
        var gui = play.begin(1);
        for (int i = 0; i < 3; i++) gui.add_score(10);
        Assert.Equal(3, PlayerPrefs.GetInt("levels_unlocked"));

        PlayerPrefs.SetInt("levels_unlocked", 2);
        gui = play.begin(2);
        for (int i = 0; i < 5; i++) gui.add_score(9);
        Assert.Equal(3, PlayerPrefs.GetInt("levels_unlocked"));
        play.seconds(6f);
        Assert.False(play.shown("reward_panel"));
        Assert.Equal(0, PlayerPrefs.GetInt("air_strike_count"));
    }

    /// <summary>
    /// Each stars string holds 30 levels starting at index 1: level 30 is index 30 of stars_value1,
    /// 31 is index 1 of stars_value2, 60 is index 30 there, and 61 is index 1 of stars_value3.
    /// </summary>
    [Fact]
    public void stars_go_to_the_string_and_index_of_their_level_and_only_a_better_result_is_saved()
    {
        play.level(1);
        var success = play.get<level_success>("success_panel");
        foreach (int level_no in new[] { 30, 31, 60, 61 })
        {
            GameManager.level_no = level_no;
            success.set_stars(3);
        }
        Assert.Equal('3', PlayerPrefs.GetString("stars_value1")[30]);
        Assert.Equal("03", PlayerPrefs.GetString("stars_value2").Substring(0, 2));
        Assert.Equal('3', PlayerPrefs.GetString("stars_value2")[30]);
        Assert.Equal("03", PlayerPrefs.GetString("stars_value3").Substring(0, 2));

        // A worse result, 2 against a saved 3, is not written, but a better one, 4, is.
        GameManager.level_no = 30;
        success.set_stars(2);
        Assert.Equal('3', PlayerPrefs.GetString("stars_value1")[30]);
        success.set_stars(4);
        Assert.Equal('4', PlayerPrefs.GetString("stars_value1")[30]);
    }

    /// <summary>
    /// With ads_counter at 1, the first win is followed by an ad. The next win shows the rate-us
    /// panel, whose button opens links.rate_us_link.
    /// </summary>
    [Fact]
    public void after_a_win_the_rate_us_panel_or_an_ad_follows()
    {
        var gui = play.level(1);
        InGameGUI.ads_counter = 1;
        for (int i = 0; i < 3; i++) gui.add_score(10);
        play.seconds(6f);
        Assert.True(play.logged("ad shown"));
        Assert.False(play.shown("rate_us_panel"));

        gui = play.begin(2);
        for (int i = 0; i < 5; i++) gui.add_score(9);
        play.seconds(6f);
        Assert.True(play.shown("rate_us_panel"));
        gui.rate_us_pressed();
        Assert.True(play.logged("OpenURL " + links.rate_us_link));
    }

    /// <summary>
    /// add_score(30) has already won the level, so both game_is_ended calls after it change
    /// nothing.
    /// </summary>
    [Fact]
    public void only_the_first_end_of_a_level_counts()
    {
        var gui = play.level(1);
        gui.add_score(30);
        gui.game_is_ended(false);
        gui.game_is_ended(true);
        Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
        Assert.False(play.shown("fail_panel"));
    }

    /// <summary>
    /// Items are spent from PlayerPrefs: the air strike clears every target, and the medic pack
    /// heals 40 damage back to 100. With no pack left, the button opens the store instead, and its
    /// ok returns to the in-game panel.
    /// </summary>
    [Fact]
    public void items_are_spent_or_open_the_store_which_returns_to_its_panel()
    {
        play.menu();
        PlayerPrefs.SetInt("air_strike_count", 1);
        PlayerPrefs.SetInt("medic_pack_count", 1);
        var gui = play.begin(1);
        Assert.Equal("1", play.text("air_strikes"));

        gui.air_strike_pressed();
        Assert.Empty(GameObject.FindGameObjectsWithTag("shooting_target"));
        Assert.Equal("0", play.text("air_strikes"));
        gui.health_changes(40);
        gui.medi_kit_pressed();
        Assert.Equal("100", play.text("health"));
        Assert.Equal(0, PlayerPrefs.GetInt("medic_pack_count"));

        gui.medi_kit_pressed();
        Assert.True(play.shown("store_panel"));
        Assert.False(play.shown("ingame_panel"));
        // Store prices show only after a step.
        Engine.Step();
        Assert.Equal("150", play.text("air_strike_item/price"));
        play.get<nec_selection>("store_panel").ok_pressed();
        Assert.False(play.shown("store_panel"));
        Assert.True(play.shown("ingame_panel"));
    }

    /// <summary>
    /// health_changes counts damage and keeps health between 0 and 100, so -20 leaves 100 and 130
    /// leaves 0.
    /// </summary>
    [Fact]
    public void the_store_opened_from_the_fail_panel_returns_there_and_counts_refresh()
    {
        var gui = play.level(1);
        gui.game_is_ended(false);
        gui.buy_button_pressed();
        Assert.False(play.shown("fail_panel"));
        play.get<nec_selection>("store_panel").ok_pressed();
        Assert.True(play.shown("fail_panel"));

        PlayerPrefs.SetInt("air_strike_count", 3);
        gui.refresh_values();
        Assert.Equal("3", play.text("air_strikes"));
        gui.health_changes(-20);
        Assert.Equal("100", play.text("health"));
        gui.health_changes(130);
        Assert.Equal("0", play.text("health"));
    }

    /// <summary>
    /// The title shows 0.5 s into the fade, and by 1.5 s the image is opaque and hidden. Switching
    /// it on again restarts the fade from alpha 0.
    /// </summary>
    [Fact]
    public void an_image_fades_along_its_curve_shows_its_next_objects_hides_and_restarts()
    {
        play.menu();
        var image = play.get<Image>("fade_image");
        Assert.Equal(0f, image.color.a);
        Assert.False(play.shown("title"));
        play.seconds(0.5f);
        Assert.True(play.shown("title"));
        play.seconds(1f);
        Assert.Equal(1f, image.color.a, 2);
        Assert.False(play.shown("fade_image"));

        play.find("fade_image").SetActive(true);
        Assert.Equal(0f, image.color.a);
        Assert.False(play.shown("title"));
        // At timeScale 0, forty steps still end the fade, so the fade does not wait on scaled
        // time.
        Time.timeScale = 0f;
        Engine.Step(40);
        Assert.False(play.shown("fade_image"));
    }

    /// <summary>
    /// The pop timed by its sound plays star_hit at scale 0, shows the burst and next_btn by 0.2 s,
    /// and reaches full size by 0.5 s.
    /// </summary>
    [Fact]
    public void an_object_pops_by_its_sound_or_by_speed_and_muted_sound_stays_silent()
    {
        play.level(1);
        play.find("success_panel").SetActive(true);
        var star = play.find("star_1");
        star.GetComponent<popup_scaling>().next_obj = new[] { play.find("next_btn") };
        star.SetActive(true);
        Engine.Step();
        Assert.True(play.logged("sound star_hit"));
        Assert.Equal(0f, star.transform.localScale.x);
        play.seconds(0.2f);
        Assert.True(play.shown("star_burst(Clone)"));
        Assert.True(play.shown("next_btn"));
        play.seconds(0.3f);
        Assert.Equal(1f, star.transform.localScale.x, 3);

        // When popping by speed, incrementStep ends near 0.5 after 0.5 s.
        var by_speed = play.find("star_3");
        by_speed.SetActive(true);
        play.seconds(0.5f);
        Assert.InRange(by_speed.GetComponent<popup_scaling>().incrementStep, 0.45f, 0.55f);

        // With sound muted, star_2 must log nothing yet still reach full size.
        Engine.Log.Clear();
        GameManager1.isSoundMute = true;
        var muted = play.find("star_2");
        muted.SetActive(true);
        play.seconds(0.5f);
        Assert.Empty(Engine.Log);
        Assert.Equal(1f, muted.transform.localScale.x, 3);
    }
}
