using UnityEngine;
using UnityEngine.UI;


public class nec_selection : MonoBehaviour {

	GameObject prev_panel;

	void Start () {
	
	}
	
	public void ok_pressed()
	{
		// Hides this panel and shows the panel that opened it again.
		gameObject.SetActive(false);
		prev_panel.SetActive(true);
	}

	public void set_prev_panel(GameObject setter_obj)
	{
		prev_panel = setter_obj;
	}
}
