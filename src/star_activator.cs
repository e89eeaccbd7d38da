/*
 * Turns on the first max_stars star objects in array order and turns the rest off.
 */
using UnityEngine;
using UnityEngine.UI;

public class star_activator : MonoBehaviour {

	public GameObject[] stars;

	public void activate_stars(int max_stars)
	{
		int i = 1;
		foreach(GameObject star in stars)
		{
			if(i <= max_stars)
			{
				star.SetActive(true);
			}
			else
			{
				star.SetActive(false);
			}
			i++;

		}
	}
}
