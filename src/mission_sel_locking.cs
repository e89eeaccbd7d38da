/*
 * Unlocks missions by the total stars earned, summed from the saved star strings of all three
 * missions. OnEnable sums the stars once, then shows the unlocked or locked object for each of
 * three missions by comparing that total with the mission's threshold.
 */
using UnityEngine;

public class mission_sel_locking : MonoBehaviour {

	public GameObject[] mission_locked;
	public GameObject[] mission_unlocked;

	int levels_unlocked = 1;

	/// <summary>
	/// A total of 150 meets 0 and 115 but not 220, so the first two missions open.
	/// </summary>
	int[] unlock_values = {0,115,220}; 

	int current_number_of_stars;

	void OnEnable()
	{
		current_number_of_stars = cal_stars();

		for(int i = 0; i < 3; i++)
		{
			if(current_number_of_stars >= unlock_values[i])
			{
				mission_unlocked[i].SetActive(true);
				mission_locked[i].SetActive(false);
			}
			else
			{
				mission_unlocked[i].SetActive(false);
				mission_locked[i].SetActive(true);
			}
		}
	}

	 public int cal_stars()
	{
		int max_game_levels = 30;

		string star_string;

		int stars = 0;

		star_string = PlayerPrefs.GetString("stars_value1");

		// Index 0 is skipped, so each string must hold at least 31 characters.
		for(int i = 1; i<=max_game_levels; i++)
		{
			char star_char = star_string[i];
			
			int number = (int)System.Char.GetNumericValue(star_char);

			stars = stars + number;
		}

		star_string = PlayerPrefs.GetString("stars_value2");
		
		for(int i = 1; i<=max_game_levels; i++)
		{
			char star_char = star_string[i];
			
			int number = (int)System.Char.GetNumericValue(star_char);
			
			stars = stars + number;
		}

		star_string = PlayerPrefs.GetString("stars_value3");
		
		for(int i = 1; i<=max_game_levels; i++)
		{
			char star_char = star_string[i];
			
			int number = (int)System.Char.GetNumericValue(star_char);
			
			stars = stars + number;
		}

		return stars;
	}
		
}
