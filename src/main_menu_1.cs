/*
 * Drives the main menu: button handlers switch between the main, settings, mission, level and
 * weapon selection panels, play a click through the main camera, and write choices into shared
 * static fields. Start restores the mute settings from PlayerPrefs, seeds default save keys and
 * picks the first panel to show. A mission press stores mission_no, and a later level press
 * combines it with the level number into the global level index kept in GameManager.level_no.
 */
using UnityEngine;

public class main_menu_1 : MonoBehaviour
{

    /// <summary>
    /// Size of each mission's block of levels; level_btn_pressed multiplies the mission number by
    /// it.
    /// </summary>
    public static int levels_in_mission = 30;
    public GameObject level_selection_panel;
    public GameObject setting_menu_panel;
    public GameObject main_menu_panel;
    public GameObject mission_selection_panel;
    public GameObject Weapon_Selection;
    public GameObject rate_us_panel;
    public GameObject adv_panel;
    public GameObject smoke_obj;
    public static int ads_counter;
    private bool isMusicMute;
    private bool isSoundMute;
    public static int mission_no;
    private int level_no;
    private GameObject ads_obj;
    public GameObject main_menu_env;
    public  GameObject [] objs_disable ;

    private int levels_unlocked = 1;
    // Use this for initialization
    void Start() 
    {
        // The stored value is "yes" when muted; any other value, or a missing key, reads as
        // unmuted.
        if (PlayerPrefs.GetString("Music") == "yes")
        {
            isMusicMute = true;          

        }
        else
        {
            isMusicMute = false;

        }
        if (PlayerPrefs.GetString("Audio") == "yes")
        {
            isSoundMute = true;
            

        }
        else
        {
            isSoundMute = false;
        }
        if(!PlayerPrefs.HasKey("levels_unlocked"))
        {
            PlayerPrefs.SetInt("levels_unlocked", 1);
            
        }

        levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");

        // When GameManager1.make_weapon_selection is set, the menu opens straight on weapon
        // selection and clears the flag, so it applies to one load only.
        if (GameManager1.make_weapon_selection)
        {
            GameManager1.make_weapon_selection = false;
            main_menu_panel.SetActive(false);
            Weapon_Selection.SetActive(true);
        }
        else
        {
            adv_panel.SetActive(true);
            
        }
        if (GameObject.FindGameObjectWithTag("ads_obj") != null)
        {
            ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Seeds the star strings that level_success indexes into, so they exist before any level
        // is won.
        set_player_prefs();

        if(main_menu_env != null)
        main_menu_env.SetActive(true);
    }
    public void play_btn_presssed()
    {
        main_menu_panel.SetActive(false);
        adv_panel.SetActive(false);
        mission_selection_panel.SetActive(true);
        smoke_obj.SetActive(true);
        // Every handler plays its click by messaging the main camera, so the camera needs a
        // receiver for Click.
        Camera.main.SendMessage("Click");
        disable_all();
    }
    public void setting_btn_pressed()
    {
        main_menu_panel.SetActive(false);
        smoke_obj.SetActive(true);
        setting_menu_panel.SetActive(true);
        Camera.main.SendMessage("Click");
        disable_all();
    }
    public void exit()
    {
        Application.Quit();
        Camera.main.SendMessage("Click");
    }
    public void rate_us_btn_pressed()
    {
        Application.OpenURL(links.rate_us_link);
        Camera.main.SendMessage("Click");
    }
    public void more_game_pressed()
    {
        Application.OpenURL(links.more_games_link);
    }
    public void mission_btn_pressed(int mission_no1)
    {
        // Static, so it is shared across instances and read later by level_btn_pressed.
        mission_no = mission_no1;

        mission_selection_panel.SetActive(false);
        level_selection_panel.SetActive(true);  

        show_ads();
        Camera.main.SendMessage("Click");
    }
    public void back_of_mission_pressed()
    {
        main_menu_panel.SetActive(true);
        smoke_obj.SetActive(false);
        adv_panel.SetActive(true);
        mission_selection_panel.SetActive(false);
        Camera.main.SendMessage("Click");
    }
    public void level_btn_pressed(int level_no_pressed)
    {
        level_no = level_no_pressed;
        // The pressed level is offset by the mission block; e.g. mission 1, level 5 gives 5 + 1 *
        // 30 = 35.
        level_no = level_no + mission_no * levels_in_mission;
        GameManager.level_no = level_no;

        level_selection_panel.SetActive(false);
        Weapon_Selection.SetActive(true);
       
        Camera.main.SendMessage("Click");
    }
    public void back_of_level_selection_pressed()
    {
        level_selection_panel.SetActive(false);
        mission_selection_panel.SetActive(true);
        Camera.main.SendMessage("Click");
    }
    public void music_clicked(GameObject button_clicked)
    {
        // Each press flips the mute state, saves it as "yes" or "no" and mirrors it into
        // GameManager1 for other scripts.
        if (!isMusicMute)
        {
            Camera.main.SendMessage("Click");
            isMusicMute =true;
            PlayerPrefs.SetString("Music", "yes");
            GameManager1.isMusicMute = true;
        
        }
        else
        {
            Camera.main.SendMessage("Click");
            isMusicMute = false;
            PlayerPrefs.SetString("Music", "no");
            GameManager1.isMusicMute = false;

        }
        // sprite_swap is sent after the state change, so the button's icon follows each toggle.
        button_clicked.SendMessage("sprite_swap");
    }
    public void sound_clicked(GameObject sound_btnClicked)
    {
        if (!isSoundMute)
        {
            Camera.main.SendMessage("Click");
            isSoundMute = true;
            PlayerPrefs.SetString("Audio", "yes");
            GameManager1.isSoundMute = true;
        
        }
        else
        {
             Camera.main.SendMessage("Click");
            isSoundMute = false;
            PlayerPrefs.SetString("Audio", "no");
            GameManager1.isSoundMute = false;

        }
        sound_btnClicked.SendMessage("sprite_swap2");
    }
    public void back_of_setting_pressed()
    {
        setting_menu_panel.SetActive(false);
        main_menu_panel.SetActive(true);
        smoke_obj.SetActive(false);
        Camera.main.SendMessage("Click");
    }
    public void show_ads()
    {
        // ads_counter is static and nothing here resets it, so no ad shows on the first mission
        // press, and one is requested on every press after that when an ad object was found.
        ads_counter++;
        if (ads_obj != null && ads_counter>=2)
        {
            ads_obj.SendMessage("start_ad");
        }

    }
    public void set_player_prefs()
    {
        if (!PlayerPrefs.HasKey("stars_value1"))
        {
            // Forty '0' characters, one digit per level; level_success uses indexes 1 to 30 of
            // each string.
            PlayerPrefs.SetString("stars_value1", "0000000000000000000000000000000000000000");
        }
        if (!PlayerPrefs.HasKey("stars_value2"))
        {
            PlayerPrefs.SetString("stars_value2", "0000000000000000000000000000000000000000");
        }
        if (!PlayerPrefs.HasKey("stars_value3"))
        {
            PlayerPrefs.SetString("stars_value3", "0000000000000000000000000000000000000000");
        }
    }
    public void disable_all()
    {
        // disable_all and enable_all switch the whole objs_disable group together; the play and
        // settings buttons hide it.
        if (objs_disable.Length > 0)
        {
            foreach (GameObject obj in objs_disable)
            {
                obj.SetActive(false);
            }
        }
    }
    public void enable_all()
    {
        if (objs_disable.Length > 0)
        {
            foreach (GameObject obj in objs_disable)
            {
                obj.SetActive(true);
            }
        }
    }

    public void open_remote_game()
    {
        Application.OpenURL(links.more_games_link1);
    }
}
