/*
 * Builds the game's two scenes in code by creating named objects, attaching components and setting
 * their public fields. Small helpers make an object with an optional parent, tag and active flag,
 * or add a Text, or an Image with a Sprite named after the object. The menu scene holds the menu
 * panels, lock lists for missions and levels, the settings toggles and an opening fade. The level
 * scene holds the in-game GUI, the success panel with its ticks and stars, and a starter wired to
 * inactive environment prefabs. Public arrays and strings left unset here are filled with empty
 * values by Engine.Load after the build returns.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes in build order, built in code as the editor's scene files would build
/// them. Art is a blank placeholder: a Sprite or AudioClip with a name.
/// </summary>
public static class scenes
{
    public static void register()
    {
        // Registration order is build order, so main_menu gets index 0 and the level, named "1",
        // gets index 1. Registering a name again removes the old entry and appends the new one at
        // the end.
        Engine.AddScene("main_menu", main_menu);
        Engine.AddScene("1", level);
    }

    /// <summary>
    /// These calls run while Engine.Load is building, so SetActive and parenting call no Awake or
    /// OnEnable yet. That happens only when Load refreshes the roots afterwards.
    /// </summary>
    static GameObject obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        if (parent != null) made.transform.parent = parent.transform;
        made.SetActive(active);
        return made;
    }

    static Text text(string name, GameObject parent, string value = "", bool active = true)
    {
        // The active argument sets the object's own flag; the Text component itself is always left
        // enabled.
        var made = obj(name, parent, active).AddComponent<Text>();
        made.text = value;
        return made;
    }

    static Image image(string name, GameObject parent, bool active = true)
    {
        var made = obj(name, parent, active).AddComponent<Image>();
        // print_screen shows this sprite name in brackets, so each image is listed under its own
        // name.
        made.sprite = new Sprite { name = name };
        return made;
    }

    static AudioClip clip(string name, float length) => new AudioClip { name = name, length = length };
    /// <summary>
    /// A straight ramp from value 0 at time 0 to value 1 at time 1, shared by the fade and the star
    /// pop-ups.
    /// </summary>
    static AnimationCurve rising() => new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

    static loading_text loading(GameObject parent = null)
    {
        // The group starts inactive while its texts and images are active children, so all of them
        // show as soon as the group is switched on.
        var loading_obj = obj("loading", parent, false);
        var loading = loading_obj.AddComponent<loading_text>();
        loading.loading_string = text("loading_string", loading_obj);
        loading.percentage_loaded = text("percentage", loading_obj);
        loading.loading_bar = image("bar", loading_obj);
        loading.loading_blips = image("blips", loading_obj);
        // Each tip becomes its own inactive Text object named tip, so all three share that name
        // under the loading object.
        loading.tips = new[] { "aim for the centre ring", "spare bullets earn a star", "beat the clock for a star" }
            .Select(tip => text("tip", loading_obj, tip, false).gameObject).ToArray();
        return loading;
    }

    static void main_menu()
    {
        // GameManager1 plays click_clip through the AudioSource it finds on this same object, so
        // both components must stay on the camera.
        var camera = obj("camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<GameManager1>().click_clip = clip("click", 0.1f);
        obj("ads", tag: "ads_obj").AddComponent<ads>();

        var menu_obj = obj("menu");
        var menu = menu_obj.AddComponent<main_menu_1>();
        menu_obj.AddComponent<links>().plate_form = links.game_for.android;
        menu_obj.AddComponent<remote_more_games>();
        // Only main_menu_panel starts active; every other panel under menu starts inactive.
        menu.main_menu_panel = obj("main_menu_panel", menu_obj);
        menu.adv_panel = obj("adv_panel", menu_obj, false);
        menu.adv_panel.AddComponent<open_adv_games>();
        menu.setting_menu_panel = obj("settings_panel", menu_obj, false);
        foreach (var button in new[] { "music_btn", "sound_btn" })
        {
            // Each toggle is an Image with two more sprites named after the button with _on and
            // _off; only music_btn sets is_music_button.
            var swap = image(button, menu.setting_menu_panel).gameObject.AddComponent<sprite_switch>();
            swap.image_1 = new Sprite { name = button + "_on" };
            swap.image_2 = new Sprite { name = button + "_off" };
            swap.is_music_button = button == "music_btn";
        }

        menu.mission_selection_panel = obj("mission_panel", menu_obj, false);
        var missions = menu.mission_selection_panel.AddComponent<mission_sel_locking>();
        // Three locked objects are made first, then three unlocked ones, so the panel's children
        // run mission_1_locked to mission_3_locked, then mission_1 to mission_3. Index 0 of each
        // array holds mission 1.
        missions.mission_locked = Enumerable.Range(1, 3).Select(i => obj("mission_" + i + "_locked", menu.mission_selection_panel)).ToArray();
        missions.mission_unlocked = Enumerable.Range(1, 3).Select(i => obj("mission_" + i, menu.mission_selection_panel)).ToArray();

        // Slot 0 is unused: level_selection_locking reads from index 1.
        menu.level_selection_panel = obj("level_panel", menu_obj, false);
        var levels = menu.level_selection_panel.AddComponent<level_selection_locking>();
        // With 31 slots, levels 1 to 30 sit at their own numbers. Slot 0 stays a null element,
        // which the engine's empty-field filling does not touch, because the array itself is set.
        levels.unlocked_levels = new GameObject[31];
        levels.locked_levels = new GameObject[31];
        // Each unlocked level is followed by its locked twin, so the panel lists level_1,
        // level_1_locked, level_2 and so on. Each unlocked level carries three star images as
        // children.
        for (int i = 1; i <= 30; i++)
        {
            levels.unlocked_levels[i] = obj("level_" + i, menu.level_selection_panel);
            var stars = levels.unlocked_levels[i].AddComponent<star_activator>();
            stars.stars = Enumerable.Range(1, 3).Select(s => image("star_" + s, levels.unlocked_levels[i]).gameObject).ToArray();
            levels.locked_levels[i] = obj("level_" + i + "_locked", menu.level_selection_panel);
        }

        menu.Weapon_Selection = obj("weapon_panel", menu_obj, false);
        menu.rate_us_panel = obj("rate_us_panel", menu_obj, false);
        menu.smoke_obj = obj("smoke", menu_obj, false);
        // menu_env has no parent and starts inactive, so it is a root that stays off screen until
        // something switches it on.
        menu.main_menu_env = obj("menu_env", null, false);
        menu.objs_disable = new[] { obj("decor_flags"), obj("decor_targets") };
        // The returned loading_text is stored nowhere here; it just becomes an inactive root named
        // loading.
        loading();

        // The title starts hidden, and the fade lists it as its next object.
        var title = text("title", null, "SHOOTING RANGE", false);
        var fade = image("fade_image", null).gameObject.AddComponent<curve_fadeout_image>();
        fade.curve = rising();
        fade.initial_offset = 0f;
        fade.should_disable = true;
        fade.next_obj = new[] { title.gameObject };
    }

    /// <summary>
    /// Makes one environment under parent, tagged env, with one spot_N child per target and a 1 in
    /// level_elements for each. For range_2 that means a goal of 45, 6 bullets, four spots and 50
    /// seconds.
    /// </summary>
    static array_start_pos environment(string name, GameObject parent, int goal, int bullets, int targets, float time)
    {
        var env_obj = obj(name, parent, tag: "env");
        var env = env_obj.AddComponent<array_start_pos>();
        env.level_elements = Enumerable.Repeat(1, targets).ToArray();
        env.array_enemy_pos = Enumerable.Range(1, targets).Select(i => obj("spot_" + i, env_obj).transform).ToArray();
        env.require_score = goal;
        env.total_bullets = bullets;
        // These three goals are the same in every environment; only score, bullets, targets and
        // time come from the caller.
        env.save_bullets = 2;
        env.more_than_rings = 2;
        env.more_than_value = 9;
        // Half the level time, so range_1's 60 seconds gives 30.
        env.star_time = time / 2;
        env.total_time = time;
        return env;
    }

    /// <summary>
    /// Each star starts hidden, with its own AudioSource and a 0.4-second star_hit clip, and scales
    /// along the rising curve to 1. All stars share the one end_effect object.
    /// </summary>
    static popup_scaling star(string name, GameObject parent, GameObject end_effect, bool paced_by_sound)
    {
        var pop = image(name, parent, false).gameObject.AddComponent<popup_scaling>();
        pop.curve = rising();
        pop.final_scale_factor = 1f;
        pop.is_sound_depended = paced_by_sound;
        pop.hit_sound = clip("star_hit", 0.4f);
        pop.sound_end_effect = end_effect;
        pop.gameObject.AddComponent<AudioSource>();
        return pop;
    }

    static void level()
    {
        // Engine.Load marks every menu object destroyed, so the level builds its own camera and
        // ads object. This camera has no AudioSource or GameManager1.
        obj("camera", tag: "MainCamera").AddComponent<Camera>();
        obj("ads", tag: "ads_obj").AddComponent<ads>();
        // In its Start, store_item_controller fetches the object tagged ingamegui, which this
        // scene builds below. Start only runs after the whole build, so the order here does not
        // matter.
        obj("store_item_controller", tag: "store_item_controller").AddComponent<store_item_controller>();

        // Prefabs wait under an inactive holder, out of the scene's play.
        var prefabs = obj("prefabs", null, false);
        // Slot 0 is null, so range_1 to range_3 sit at indexes 1 to 3. For example, range_3 asks
        // for 60 points with 8 bullets, four targets and 40 seconds.
        var envs = new[] { null, environment("range_1", prefabs, 30, 5, 3, 60f),
            environment("range_2", prefabs, 45, 6, 4, 50f), environment("range_3", prefabs, 60, 8, 4, 40f) };
        var end_effect = obj("star_burst", prefabs);

        var gui_obj = obj("ingamegui", tag: "ingamegui");
        var gui = gui_obj.AddComponent<InGameGUI>();
        // GameManager must share this object with InGameGUI, because its win and loss calls fetch
        // InGameGUI with GetComponent on its own object.
        gui_obj.AddComponent<GameManager>();
        gui_obj.AddComponent<store>();
        // The in-game panel and its texts start active; every other GUI panel, including the
        // loading group, starts inactive.
        gui.ingame_penel = obj("ingame_panel", gui_obj);
        gui.score_reqscore_text = text("score", gui.ingame_penel);
        gui.add_bullets_text = text("bonus_bullets", gui.ingame_penel);
        gui.remain_bullets_text = text("bullets_left", gui.ingame_penel);
        gui.time_remain_text = text("clock", gui.ingame_penel);
        gui.air_strike_count = text("air_strikes", gui.ingame_penel);
        gui.medi_kit_count = text("medic_kits", gui.ingame_penel);
        gui.health_value_count = text("health", gui.ingame_penel);
        gui.shoot_btn = obj("shoot_btn", gui.ingame_penel);
        gui.adv_obj = obj("ad_banner", gui_obj, false);
        gui.pause_panel = obj("pause_panel", gui_obj, false);
        gui.level_fail_panel = obj("fail_panel", gui_obj, false);
        gui.rate_us_panel = obj("rate_us_panel", gui_obj, false);
        gui.reward_panel = obj("reward_panel", gui_obj, false);
        gui.item_1_reward = text("medic_kits_won", gui.reward_panel);
        gui.item_2_reward = text("air_strikes_won", gui.reward_panel);
        // gui keeps the loading group's GameObject, not its loading_text component.
        gui.loading_obj = loading(gui_obj).gameObject;

        gui.store_panel = obj("store_panel", gui_obj, false);
        gui.store_panel.AddComponent<nec_selection>();
        // One purchase_meta per store item, each selling a single unit with a price Text child:
        // air strikes at 150 and medic kits at 100.
        foreach (var (item, price) in new[] { ("air_strike_item", 150), ("medic_kit_item", 100) })
        {
            var meta = obj(item, gui.store_panel).AddComponent<purchase_meta>();
            meta.number_of_items = 1;
            meta.price = price;
            meta.text_label = text("price", meta.gameObject);
        }

        gui.level_success_panel = obj("success_panel", gui_obj, false);
        var success = gui.level_success_panel.AddComponent<level_success>();
        var panel = gui.level_success_panel;
        success.score_req_text = text("goal_score", panel);
        success.miss_bullets_text = text("goal_bonus_bullets", panel);
        success.more_than_rings_text = text("goal_high_hits", panel);
        success.more_than_rings_no_text = text("goal_high_hit_value", panel);
        success.remaining_time = text("goal_time", panel);
        success.coins = text("coins", panel);
        success.total_scores = text("total_score", panel);
        // Tick slots: 0 score, 1 bonus bullets, 2 high hits, 3 time.
        success.ticks = new[] { "tick_score", "tick_bonus_bullets", "tick_high_hits", "tick_time" }
            .Select(name => image(name, panel, false).gameObject).ToArray();
        // Four stars, star_1 to star_4, all sharing the one star_burst; only the first two have
        // is_sound_depended set.
        success.stars = Enumerable.Range(1, 4).Select(i => star("star_" + i, panel, end_effect, i <= 2).gameObject).ToArray();
        // The three end buttons start hidden inside the success panel.
        success.btns_to_activate = new[] { obj("next_btn", panel, false), obj("restart_btn", panel, false), obj("home_btn", panel, false) };

        var starter = obj("starter").AddComponent<game_starter>();
        // env?.gameObject turns the null slot 0 into a null entry instead of throwing, so
        // env_array keeps the same indexes as envs.
        starter.env_array = envs.Select(env => env?.gameObject).ToArray();
        // One range_spot per envs slot, index 0 included, so four in all, each under the prefabs
        // holder.
        starter.env_array_pos = envs.Select(env => obj("range_spot", prefabs).transform).ToArray();
        // Both enemy prefabs carry the tag that bombard_enemies destroys by; index 0 is the moving
        // target and index 1 the plain one.
        starter.prefabs_enemy_objs = new[] { obj("moving_target", prefabs, tag: "shooting_target"), obj("target", prefabs, tag: "shooting_target") };
        // The start panel is an active child of starter and holds the level and goal texts.
        starter.start_panel = obj("start_panel", starter.gameObject);
        starter.level_show_text = text("level", starter.start_panel);
        starter.require_score_text = text("goal_score", starter.start_panel);
        starter.save_bullets_text = text("goal_bonus_bullets", starter.start_panel);
        starter.more_then_rings_text = text("goal_high_hits", starter.start_panel);
        starter.more_then_ring_no_text = text("goal_high_hit_value", starter.start_panel);
        starter.remaining_time = text("goal_time", starter.start_panel);
        starter.start_objs = new[] { obj("crosshair") };
    }
}
