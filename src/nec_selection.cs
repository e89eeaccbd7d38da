using UnityEngine;
using UnityEngine.UI;


public class nec_selection : MonoBehaviour {

	GameObject prev_panel;

	void Start () {
	
	}
	
	public void ok_pressed()
	{
		// Only hides this panel; prev_panel is not used here.
		gameObject.SetActive(false);
	}

	public void set_prev_panel(GameObject setter_obj)
	{
		prev_panel = setter_obj;
	}
}
