/*
 * Shows the level-complete results: set_game_values reads the level's goals from the object tagged
 * env, fills the text fields, turns on a tick for each goal reached and counts one star per goal.
 * It then starts mark_the_ticks, which animates the active ticks and then the stars in sequence
 * and finally enables the buttons. It also calls set_stars, which saves the star count to
 * PlayerPrefs when it beats the stored one. Star counts are kept as one digit per level in three
 * strings, stars_value1 to stars_value3, each covering a block of 30 levels.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.UI;

public class level_success : MonoBehaviour
{

    public static bool is_effect_completed = true;
    public GameObject[] stars;
    private array_start_pos env_meta_script;
    private int req_score;
    private int more_ring;
    private int more_ring_no;
    private int add_bullets;
    private float time_of_star;
    private int level_no;
    private int star_counter;
    public  Text score_req_text;
    public  Text miss_bullets_text;
    public  Text more_than_rings_text;
    public  Text more_than_rings_no_text;
    public  Text remaining_time;
    public  Text coins;
    public  Text total_scores;

    public GameObject[] ticks;
    public GameObject[] btns_to_activate;
    GameObject sound_player ;
     
	void Start () 
    {
        level_no = GameManager.level_no;
        if(GameObject.FindGameObjectWithTag("interactive_sound")!=null)
            sound_player =GameObject.FindGameObjectWithTag("interactive_sound");
	}
    public void set_game_values(bool is_score_reached, bool is_more_rings_reached, bool is_add_bullets_reached , bool is_time_saved , int total_score, int coins_earned)
    {
        env_meta_script = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>();
        req_score = env_meta_script.require_score;
        add_bullets = env_meta_script.save_bullets ;
        more_ring = env_meta_script.more_than_rings;
        more_ring_no = env_meta_script.more_than_value;
        time_of_star = env_meta_script.star_time;

        score_req_text.text = req_score.ToString();
        miss_bullets_text.text = add_bullets.ToString();
        more_than_rings_text.text = more_ring.ToString();
        more_than_rings_no_text.text = more_ring_no.ToString();

        // Formats seconds as mm:ss; e.g. star_time 125 gives "02" and "05", shown as 02:05.
        remaining_time.text = Mathf.Floor(time_of_star / 60).ToString("00") + ":" + (time_of_star % 60).ToString("00");

        coins.text = coins_earned.ToString();
        total_scores.text = total_score.ToString();
        star_counter = 0;
        // Tick slots are fixed by goal: 0 score, 1 bullets, 2 rings, 3 time; star_counter ends
        // between 0 and 4.
        if (is_score_reached)
        {
           star_counter ++;
           ticks[0].SetActive(true);
        }
        if (is_more_rings_reached)
        {
            star_counter++;
            ticks[2].SetActive(true);
        }

        if (is_add_bullets_reached)
        {
            star_counter++;
            ticks[1].SetActive(true);
        }
        if (is_time_saved)
        {
            star_counter++;
            ticks[3].SetActive(true);
        }
        StartCoroutine(mark_the_ticks());
        set_stars(star_counter);
    }
    IEnumerator mark_the_ticks()
    {
        yield return new WaitForSeconds(0.5f);
        float speed = 6f;
        foreach(GameObject obj in ticks)
        {
            // Only ticks switched on by set_game_values are animated; each fills at 6 units per
            // second, about a sixth of a second, before the next one starts.
            if (obj.activeInHierarchy)
            {
                Image tick_image = obj.GetComponent<Image>();
                tick_image.fillAmount = 0f;
                if(sound_player!=null)
                   sound_player.SendMessage("play_tick_at_final");
                while (tick_image.fillAmount < 1f)
                {
                    tick_image.fillAmount = Mathf.MoveTowards(tick_image.fillAmount, 1f, speed * Time.deltaTime);
                    yield return null;
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        // Stars appear one at a time; the loop waits until each star's popup_scaling progress
        // reaches 0.75 before showing the next, so stars needs at least star_counter entries.
        for(int i=0;i<star_counter;i++)
        {
            stars[i].SetActive(true);
            popup_scaling star_scale_script =stars[i].GetComponent<popup_scaling>();
            while (star_scale_script.incrementStep < 0.75f)
                yield return null;
        }
        yield return new WaitForSeconds(0.15f);
		is_effect_completed = true;
        foreach (GameObject obj in btns_to_activate)
        {
            obj.SetActive(true);
        }
    }
     public void set_stars(int number_of_stars)
    {
        level_no = GameManager.level_no;
        string stars_value;
        if (level_no <= 30)
            stars_value = PlayerPrefs.GetString("stars_value1");
        else if (level_no <= 60)
            stars_value = PlayerPrefs.GetString("stars_value2");
        else
            stars_value = PlayerPrefs.GetString("stars_value3");
        // Maps the level to its slot in its 30-level block; e.g. level 35 gives slot 5 in
        // stars_value2, and level 60 gives 0, which is moved to 30. Slot 0 is never used.
        int index_of_char = level_no % 30;
        if (index_of_char == 0)
        {
            index_of_char = 30;

        }


        char saved_char = stars_value[index_of_char];

        // The saved digit is replaced only when the new count is higher, so a replay never lowers
        // a record.
        int saved_stars = (int)char.GetNumericValue(saved_char);
        if (saved_stars < number_of_stars)
        {
            string new_str = number_of_stars.ToString();
            change_char_in_string(stars_value, new_str[0], index_of_char);
        }
    }
    public void change_char_in_string(string string_to_change, char char_to_insert, int pos_of_char)
    {
        StringBuilder sb = new StringBuilder(string_to_change);
        sb[pos_of_char] = char_to_insert;
        string string_conv = sb.ToString();
        // The key is chosen from the level_no field, which set_stars refreshed just before calling
        // this.
        if (level_no <= 30)
            PlayerPrefs.SetString("stars_value1", string_conv);
        else if (level_no <= 60)
            PlayerPrefs.SetString("stars_value2", string_conv);
        else
            PlayerPrefs.SetString("stars_value3", string_conv);
    }
}
