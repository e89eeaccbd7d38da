/*
 * Shows which levels of the selected mission are playable, and their earned stars, whenever the
 * panel is enabled. OnEnable reads saved progress and the mission number, loads that mission's
 * star string, then shows either the unlocked or the locked object for each slot from index 1.
 * Each unlocked slot gets its digit from the star string sent to activate_stars.
 */
using UnityEngine;

public class level_selection_locking : MonoBehaviour {

	public GameObject[] unlocked_levels;
	public GameObject[] locked_levels;

	private int mission_selected;

	int levels_unlocked = 1;

	string levels_star_string;
	
	private void OnEnable()
	{
		 levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");

		mission_selected = main_menu_1.mission_no;

		set_level_star_string();

		int level_divider;
		
		// With 10 levels per mission and 23 unlocked, 23/10 is 2, so mission 2 shows 3 slots,
		// mission 3 shows none, and mission 1 shows every slot.
		if(levels_unlocked/main_menu_1.levels_in_mission == mission_selected)
		{
			level_divider = levels_unlocked%main_menu_1.levels_in_mission;	
		}
		else
		if(levels_unlocked/main_menu_1.levels_in_mission < mission_selected)
		{
			level_divider = 0;
		}
		else
		{
			level_divider = levels_unlocked;
		}
		
		for(int i = 1; i<unlocked_levels.Length; i++)
		{
			if(i <= level_divider)
			{
				
				unlocked_levels[i].SetActive(true);

				
				char star_char = levels_star_string[i];

				int number = (int)System.Char.GetNumericValue(star_char);

				unlocked_levels[i].SendMessage("activate_stars", number, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				unlocked_levels[i].SetActive(false);
			}
			
			if( i > level_divider)
			{
				locked_levels[i].SetActive(true);
			}
			else
			{
				locked_levels[i].SetActive(false);
			}
		}	

	}

	public void set_level_star_string()
	{
		if(mission_selected == 0)
		{
			 levels_star_string = PlayerPrefs.GetString("stars_value1");
		}
		else
		if(mission_selected == 1)
		{
			 levels_star_string = PlayerPrefs.GetString("stars_value2");
		} 
		else
		{
			 levels_star_string = PlayerPrefs.GetString("stars_value3");
		}



	}
}
