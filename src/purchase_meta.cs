/*
 * Holds an item count and a price, showing the price on an optional label.
 */
using UnityEngine;
using UnityEngine.UI;

public class purchase_meta : MonoBehaviour {

	public int number_of_items;
	public int price;
	public Text text_label;
	void Start () {
		if(text_label != null)
		{
			text_label.text = price.ToString();
		}
	}
	

}
