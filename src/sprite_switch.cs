using UnityEngine;
using UnityEngine.UI;

public class sprite_switch : MonoBehaviour {

    public Sprite image_1;
    public Sprite image_2;

    Image image_com;

    SpriteRenderer spriteRenderer;

    void Start () {
        // Requires an Image on this object; sprite_swap calls before Start would hit a null
        // image_com.
        image_com = gameObject.GetComponent<Image>();
        // The Audio check below overwrites this result, so Start reflects Audio alone.
        if (PlayerPrefs.GetString("Music") == "yes")
        {
            // image_2 stands for the "yes" state and image_1 for any other value, including unset.
            image_com.sprite = image_2;
        }
        else
        {
            image_com.sprite = image_1;
        }

        if (PlayerPrefs.GetString("Audio") == "yes")
        {
            image_com.sprite = image_2;
        }
        else
        {
            image_com.sprite = image_1;
        }

    }
	
	public void sprite_swap()
    {
        if (PlayerPrefs.GetString("Music") == "yes")
        {
            image_com.sprite = image_2;
        }
        else
        {
            image_com.sprite = image_1;
        }
    }

    public void sprite_swap2()
    {
        if (PlayerPrefs.GetString("Audio") == "yes")
        {
            image_com.sprite = image_2;
        }
        else
        {
            image_com.sprite = image_1;
        }
    }
}
