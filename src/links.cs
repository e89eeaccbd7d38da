/*
 * Picks the rate-us and more-games links for the store chosen in plate_form. It writes them into
 * static fields, so other code can read them without holding this component. Awake and Start
 * assign the same pair.
 */
using UnityEngine;

public class links : MonoBehaviour 
{


	public enum game_for
	{
		android,
		amazon
	}

	/// <summary>
	/// Any value other than android selects the amazon links.
	/// </summary>
	public game_for plate_form;


	private string android_app_link ="https://play.google.com/store/apps/details?id=com.example.game";
 	private string android_more_games = "https://play.google.com/store/apps/dev?id=0000000000000000000";



	private string amazon_app_link = "amzn://apps/android?p=com.example.game";
	private string amazon_more_games = "amzn://apps/android?p=com.example.game&showAll=1";




	/// <summary>
	/// These stay empty until Awake of a links instance has run.
	/// </summary>
	public static string rate_us_link=string.Empty;
	public static string more_games_link=string.Empty;



	public static string more_games_link1 = "https://play.google.com/store/apps/dev?id=0000000000000000000";


	void Awake ()
	{
		if (plate_form == links.game_for.android) 
		{
			rate_us_link=android_app_link;
			more_games_link=android_more_games;
		}else
		{
			rate_us_link=amazon_app_link;
			more_games_link=amazon_more_games;
		}
		
	}

	// Use this for initialization
	void Start ()
	{
			if (plate_form == links.game_for.android) 
			{
				rate_us_link=android_app_link;
				more_games_link=android_more_games;
			}else
			{
				rate_us_link=amazon_app_link;
				more_games_link=amazon_more_games;
			}


	}
}
