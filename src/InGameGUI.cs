/*
 * Runs the HUD and win/lose flow of a shooting level. Start reads the level's targets, bullets and
 * time from the component on the "env"-tagged object. add_score and bullet_shooted update the
 * counters, and check_game_condition and check_targets_remain report a win or loss to GameManager.
 * game_is_ended latches once, pays out coins, saves progress to PlayerPrefs and opens the success
 * or fail panel. The reward and rate-us coroutines wait for level_success.is_effect_completed
 * before they act, and pause and resume switch Time.timeScale and Mode together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InGameGUI : MonoBehaviour
{
    #region public variables
    /// <summary>
    /// Mode is 0 while playing, 1 while paused and 2 once the game has ended. It becomes 2 only 0.2
    /// s after game_is_ended, through make_game_end_mode.
    /// </summary>
    [HideInInspector]
    public int Mode;

    private float native_width = 1280f;
    private float native_height = 800f;
    public Text score_reqscore_text;
    public Text add_bullets_text;
    public Text remain_bullets_text;
    public Text time_remain_text;
    public GameObject shoot_btn;
    public GameObject adv_obj;

    public GameObject rocket_launcher_obj;
    public int total_level_rockets;
    [HideInInspector]
    public int rocket_remaining;
    [HideInInspector]
    public bool should_show_crosshair;
    [HideInInspector]
    public bool red_cross_hair;
    [HideInInspector]
    public bool can_fire;
    /// <summary>
    /// Static, so the count carries over scene loads for the whole session; show_ads reads it.
    /// </summary>
    public static int ads_counter = 0;
    #endregion

    #region private variables

    private bool should_show_rate_us;

    public GameObject loading_obj;
    public GameObject store_panel;
    public GameObject ingame_penel;
    public GameObject pause_panel;
    public GameObject level_success_panel;
    public GameObject level_fail_panel;
    public GameObject rate_us_panel;
    public GameObject reward_panel;
    public Text air_strike_count;
    public Text medi_kit_count;
    public Text health_value_count;
    public Text enemies_killed_count;
    public Text armour_value_count;
    public Text game_end_total_coins;
    public Text item_1_reward;
    public Text item_2_reward;
    public GameObject score_text_obj;
    
    /// <summary>
    /// Set once by game_is_ended and never cleared here. After that, update_time_gui, add_score and
    /// bullet_shooted return at once.
    /// </summary>
    private bool is_game_ended;
    private bool game_status;
    private int heli_destroyed;
    private int total_coins;
    private int player_health;
    private int level_no;
    private int total_air_strikes;
    private int total_shields;
    private int total_medic_packs;
    private store_item_controller store_controller;
    private int shield_value;
    private store store_script;
    private int last_saved_missile_count;
    private int store_random_help_index;

    private GameObject ads_obj;
    private bool loading;

    private GameManager manager_script;
    private array_start_pos env_meta_script;

    private int total_bullets;  
    private int add_bullets;
    private int req_add_bullets;
    private int bullet_remaining;
    private int total_score_req;
    private int current_score;
    private int req_more_than;
    private int current_more_than;
    private int see_more_than_this;
    public float time_remain;

    /// <summary>
    /// Static and shared across scene loads; check_is_heyzap_avail raises it each time a newly
    /// unlocked level is completed.
    /// </summary>
    public static int rate_us_iterator = 1;
    #endregion

    private void Awake()
    {
        Mode = 0;
        player_health = 100;
        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.orientation = ScreenOrientation.LandscapeRight;
    }

    // Use this for initialization
    void Start()
    {
        // Store, level number and rocket counts are read before the "env" lookup. The tagged
        // objects must exist or GetComponent is called on null.
        store_script = gameObject.GetComponent<store>();
        level_no = GameManager.level_no;
        total_level_rockets = enemy_spawner.max_rockets;

        store_controller = GameObject.FindGameObjectWithTag("store_item_controller").GetComponent<store_item_controller>();
        last_saved_missile_count = PlayerPrefs.GetInt("saved_missiles", 0);
        can_fire = false;

        if (GameObject.FindGameObjectWithTag("ads_obj") != null)
        {
            ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
        }

        red_cross_hair = false;
        if (!PlayerPrefs.HasKey("video_watched"))
        {
            PlayerPrefs.SetInt("video_watched", 0);
        }

        // Damage 0 shows full health of 100 on the HUD before any hit.
        health_changes(0);

        env_meta_script = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>();
        manager_script = gameObject.GetComponent<GameManager>();

        // All level targets and limits come from the environment component, so each scene sets its
        // own difficulty.
        total_score_req = env_meta_script.require_score;
        total_bullets = env_meta_script.total_bullets;
        req_more_than = env_meta_script.more_than_rings;
        see_more_than_this = env_meta_script.more_than_value;
        add_bullets = 0;
        req_add_bullets = env_meta_script.save_bullets;
        bullet_remaining = total_bullets;
        current_more_than = 0;
        current_score = 0;
        time_remain = env_meta_script.total_time;

        update_gui();
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled time, so the clock holds behind the start panel and while paused.
        time_remain -= Time.deltaTime;
        // Runs every frame. Once time is up it keeps calling game_lost_called each frame until
        // is_game_ended is set.
        update_time_gui();
    }

    public void update_gui()
    {
        add_bullets_text.text = add_bullets.ToString();
        score_reqscore_text.text = current_score.ToString() + "/" + total_score_req.ToString();
        remain_bullets_text.text = bullet_remaining.ToString();
    }

    public void update_time_gui()
    {
        if (is_game_ended)
        {
            return;
        }
        // Example: 125.7 s gives Floor(2.095)=2 and Floor(5.7)=5, shown as "02:05".
        var minutes = Mathf.Floor(time_remain/60).ToString("00");
        var seconds = Mathf.Floor(time_remain%60).ToString("00");
        time_remain_text.text = minutes + ":" + seconds;

        if (time_remain <= 0)
        {
            manager_script.game_lost_called();
        }
    }

    public void add_score(int score_to_add)
    {
        if (is_game_ended)
        {
            return;
        }
        current_score += score_to_add;

        // Counts shots scoring at least see_more_than_this; the total is later compared with
        // req_more_than for a star and added to the coins.
        if (score_to_add >= see_more_than_this)
        {
            current_more_than +=1;
        }

        // Shows the popup for this hit through SendMessage, so the popup object must have a
        // set_text method.
        if (score_text_obj != null)
        {
            score_text_obj.SetActive(true);
            score_text_obj.SendMessage("set_text", score_to_add);
        }

        // Bonus bullets by hit score: above 10 gives 3, exactly 10 gives 2, 9 gives 1, lower gives
        // none. These only count toward coins and a star; bullet_remaining is unchanged.
        if (score_to_add > 10)
        {
            add_bullets += 3;
        }
        else if (score_to_add >= 10)
        {
            add_bullets += 2;
        }
        else if (score_to_add >= 9)
        {
            add_bullets += 1;
        }
        check_game_condition();

        update_gui();
    }

    public void bullet_shooted()
    {
        if (is_game_ended)
        {
            return;
        }
        // At zero the shoot button is hidden. The target check runs 0.3 s later in scaled time, so
        // it is held back while paused.
        bullet_remaining -= 1;
        if (bullet_remaining <= 0)
        {
            shoot_btn.SetActive(false);
        }
        Invoke("check_targets_remain", 0.3f);
        update_gui();
    }

    public void check_targets_remain()
    {
        GameObject[] targets_to_find = GameObject.FindGameObjectsWithTag("shooting_target");
        // Loss only when no "shooting_target" objects are left and the score is still short of the
        // requirement.
        if (targets_to_find.Length <= 0 && total_score_req > current_score)
        {
            manager_script.game_lost_called();
        }
    }

    public void check_game_condition()
    {
        // Splits the missing score into tens and a remainder. Example: required 100, score 73
        // gives 27, so 2 tens and 7 left over. With 2 bullets left, 2>=2 and 7>0, so the game is
        // lost; with 3 bullets it goes on. A gap of exactly 20 has remainder 0, so it never
        // triggers this loss.
        int temp_condition = total_score_req - current_score;
        int temp_remainder = temp_condition % 10;
        temp_condition = temp_condition / 10;

        if (temp_condition >= bullet_remaining && temp_remainder > 0)
        {
            manager_script.game_lost_called();
        }

        // Runs only from add_score, so it needs a score to arrive after the last shot. When
        // bullets are out and the target is met, game_win_called runs here and again below.
        if (bullet_remaining <= 0)
        {
            if (current_score >= total_score_req)
            {
                manager_script.game_win_called();
            }
            else
            {
                manager_script.game_lost_called();
            }
        }

        if (current_score >= total_score_req)
        {
            manager_script.game_win_called();
        }
    }

    public void paused_btn_pressed()
    {
        ingame_penel.SetActive(false);
        pause_panel.SetActive(true);
        // Zero time scale stops the countdown in Update and any pending Invoke until
        // resume_pressed restores it.
        Time.timeScale = 0;
        Mode = 1;

        if (adv_obj != null)
        {
            adv_obj.SetActive(true);
        }
        show_ads();
    }

    public void resume_pressed()
    {
        Time.timeScale = 1f;
        Mode = 0;

        if (adv_obj != null)
        {
            adv_obj.SetActive(false);
        }
        ingame_penel.SetActive(true);
        pause_panel.SetActive(false);
    }

    public void restart_btn_pressed()
    {
        // Time scale is restored before loading, because the pause panel leaves it at 0.
        Time.timeScale = 1;
        loading_obj.SetActive(true);
        loading_obj.SendMessage("start_loading_loaded");
    }

    public void home_btn_pressed()
    {
        Time.timeScale = 1;
        loading_obj.SetActive(true);
        loading_obj.SendMessage("start_loading","main_menu");
    }

    public void rate_us_pressed()
    {
        Application.OpenURL(links.rate_us_link);
    }

    public void next_button_pressed()
    {
        Time.timeScale = 1;
        // The next level number is written to the static GameManager.level_no so the loaded scene
        // picks it up.
        level_no++;

        GameManager.level_no = level_no;
        loading_obj.SetActive(true);

        // Levels 31 and 61 go to the menu without weapon selection, and level 2 with it. Any other
        // level has a one-in-three chance (Random.Range(0,3) returns 0 to 2) of loading scene "1"
        // directly, leaving the flag unchanged; otherwise it goes to the menu with weapon
        // selection.
        if (level_no == 31 || level_no == 61)
        {
            GameManager1.make_weapon_selection = false;
            loading_obj.SendMessage("start_loading",  "main_menu");
        }
        else if (level_no == 2)
        {
            GameManager1.make_weapon_selection = true;
            loading_obj.SendMessage("start_loading", "main_menu");
        }
        else if (Random.Range(0, 3) == 1)
        {
            loading_obj.SendMessage("start_loading", "1");
        }
        else
        {
            GameManager1.make_weapon_selection = true;
            loading_obj.SendMessage("start_loading", "main_menu");
        }
    }

    public void buy_button_pressed()
    {
        store_panel.SetActive(true);
        // The store is told which panel to reopen when it closes, here the fail panel.
        store_panel.SendMessage("set_prev_panel", level_fail_panel);
        level_fail_panel.SetActive(false);
    }

    public void air_strike_pressed()
    {
        // Counts come only from set_items_gui_values. With none left the button opens the store in
        // place of the in-game panel.
        if (total_air_strikes > 0)
        {
            store_controller.bombard_enemies();
            Camera.main.SendMessage("play_request_air_strike", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            store_panel.SetActive(true);
            store_panel.SendMessage("set_prev_panel", ingame_penel);
            ingame_penel.SetActive(false);
        }
    }

    public void medi_kit_pressed()
    {
        if (total_medic_packs > 0)
        {
            store_controller.use_medic_kit();
        }
        else
        {
            store_panel.SetActive(true);
            store_panel.SendMessage("set_prev_panel", ingame_penel);
            ingame_penel.SetActive(false);
        }
    }

    public void reward_okay_pressed()
    {
        reward_panel.SetActive(false);
    }

    public void game_is_ended(bool status)
    {
        // Guards against repeated win and loss calls, such as the per-frame timeout call or two
        // calls in one check_game_condition.
        if (!is_game_ended)
        {
            is_game_ended = true;
            // Resets time scale in case the game ended while paused.
            Time.timeScale = 1;
            game_status = status;
            calculate_scores();
            Invoke("make_game_end_mode", 0.2f);
            if (adv_obj != null)
            {
                adv_obj.SetActive(true);
            }
        }
    }

    public void make_game_end_mode()
    {
        Mode = 2;
    }

    public void calculate_scores()
    {            
        total_coins = 0;

        if (game_status)
        {
            // Example: score 85, 3 high hits, 4 bonus bullets and 42.9 s left give 85+3+8+42=138
            // coins, added to the saved "total_coins".
            total_coins = current_score + current_more_than + (add_bullets * 2) + (int)time_remain;
            int current_total_coins = PlayerPrefs.GetInt("total_coins");
            current_total_coins += total_coins;
            PlayerPrefs.SetInt("total_coins", current_total_coins);

            level_success_panel.SetActive(true);
            // Cleared so that show_reward and check_is_heyzap_avail wait until the success panel's
            // effect sets it again.
            level_success.is_effect_completed = false;

            int levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");

            // Progress and rewards apply only when this level is at or past the highest unlocked
            // one. A reward is given only when the stored unlock count matches a listed case, and
            // the count then rises by one.
            if (level_no >= levels_unlocked)
            {
                switch (levels_unlocked)
                {
                    case 1:
                        StartCoroutine(show_reward(1, 1));
                        break;
                    case 5:
                        StartCoroutine(show_reward(1, 2));
                        break;
                    case 13:
                        StartCoroutine(show_reward(1, 2));
                        break;
                    case 22:
                        StartCoroutine(show_reward(2, 1));
                        break;
                    case 31:
                        StartCoroutine(show_reward(1, 3));
                        break;
                    case 45:
                        StartCoroutine(show_reward(1, 1));
                        break;
                }

                levels_unlocked++;
                PlayerPrefs.SetInt("levels_unlocked", levels_unlocked);
                StartCoroutine(check_is_heyzap_avail());
            }

            Camera.main.SendMessage("play_mission_accomplish_sound", SendMessageOptions.DontRequireReceiver);
            ingame_penel.SetActive(false);
            pause_panel.SetActive(false);
            level_success temp_script = level_success_panel.GetComponent<level_success> ();
            // Passes the four star conditions along with the score and coins earned.
            temp_script.set_game_values(current_score >= total_score_req,
                current_more_than >= req_more_than,
                add_bullets >= req_add_bullets,
                time_remain >= env_meta_script.star_time,
                current_score, total_coins);
        }
        else
        {
            // On a loss no coins are saved and total_coins stays 0.
            ingame_penel.SetActive(false);
            pause_panel.SetActive(false);
            level_fail_panel.SetActive(true);
        }
    }

    /// <summary>
    /// Waits a frame at a time for the success effect, then adds the rewarded kits and strikes to
    /// the saved counts and shows them.
    /// </summary>
    public IEnumerator show_reward(int medi_kit_rewarded, int air_strike_rewarded)
    {
        while(!level_success.is_effect_completed)
        {
            yield return null;
        }

        int current_medi = PlayerPrefs.GetInt("medic_pack_count");
        current_medi = medi_kit_rewarded + current_medi;
        PlayerPrefs.SetInt("medic_pack_count", current_medi);
        int current_strike = PlayerPrefs.GetInt("air_strike_count");
        current_strike += air_strike_rewarded;
        PlayerPrefs.SetInt("air_strike_count", current_strike);
        reward_panel.SetActive(true);
        item_1_reward.text = medi_kit_rewarded.ToString();
        item_2_reward.text = air_strike_rewarded.ToString();
    }

    public void health_changes(int overall_damage)
    {
        // Negative damage lifts health above 100, and the excess becomes shield. Example: -20
        // gives health 100 and shield 20, while 130 gives health 0.
        player_health = 100 - overall_damage;
        shield_value = 0;
        if (player_health > 100)
        {
            shield_value = (player_health - 100);
            player_health = 100;
        }
        if (player_health < 0)
        {
            player_health = 0;
        }
        health_value_count.text = player_health.ToString();
    }

    /// <summary>
    /// Caches the counts that air_strike_pressed and medi_kit_pressed check; shields are stored but
    /// not shown.
    /// </summary>
    public void set_items_gui_values(int air_strike_value, int medic_pack_value, int shield_count_value)
    {
        total_air_strikes = air_strike_value;
        total_medic_packs = medic_pack_value;
        total_shields = shield_count_value;
        air_strike_count.text = total_air_strikes.ToString();
        medi_kit_count.text = total_medic_packs.ToString();
    }

    public void start_play()
    {
        Time.timeScale = 1;
        // Reloads the current scene from the start.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void refresh_values()
    {
        store_controller.calculate_variable_values();
        int current_missile_count = PlayerPrefs.GetInt("saved_missiles", 0);
        if (current_missile_count > last_saved_missile_count && rocket_launcher_obj != null)
        {
            int values = current_missile_count - last_saved_missile_count;
        }
        else if (rocket_launcher_obj != null)
        {
        }
    }

    public IEnumerator permit_to_fire()
    {
        // Waits 0.3 s of scaled time before allowing fire; can_fire starts false in Start.
        yield return new WaitForSeconds(0.3f);
        can_fire = true;
    }

    public void show_ads()
    {
        // The first call of the session shows no ad; every later call sends start_ad if an
        // "ads_obj" object was found.
        ads_counter++;
        if (ads_obj != null &&
            ads_counter >= 2)
        {
            ads_obj.SendMessage("start_ad");
        }
    }

    public IEnumerator check_is_heyzap_avail()
    {
        while(!level_success.is_effect_completed)
        {
            yield return null;
        }
        rate_us_iterator += 1;

        // rate_us_iterator starts at 1, so the first run makes it 2 and shows an ad. From the
        // second run on, the rate-us panel opens as long as the "rate_us_propmt" pref is still 0.
        if (PlayerPrefs.GetInt("rate_us_propmt", 0) == 0 && rate_us_iterator > 2)
        {
            should_show_rate_us = true;
            rate_us_panel.SetActive(true);
        }
        else
        {
            show_ads();
            should_show_rate_us = false;
        }
    }
}
