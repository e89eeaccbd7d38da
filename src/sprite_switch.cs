/*
 * Sets a UI button image from the saved Music or Audio setting: a value of "yes" shows image_2,
 * and anything else shows image_1.
 */
using UnityEngine;
using UnityEngine.UI;

public class sprite_switch : MonoBehaviour {

    public Sprite image_1;
    public Sprite image_2;

    // A music button shows the Music setting, any other the Audio setting.
    public bool is_music_button;

    Image image_com;

    SpriteRenderer spriteRenderer;

    void Start () {
        image_com = gameObject.GetComponent<Image>();
        if (PlayerPrefs.GetString("Music") == "yes")
        {
            image_com.sprite = image_2;
        }
        else
        {
            image_com.sprite = image_1;
        }

        // Music buttons stop here; other buttons first took the Music sprite, which the Audio
        // setting now overwrites.
        if (is_music_button)
            return;

        if (PlayerPrefs.GetString("Audio") == "yes")
        {
            image_com.sprite = image_2;
        }
        else
        {
            image_com.sprite = image_1;
        }

    }
	
	/// <summary>
	/// Both swap methods only read the saved setting, so they need Start to have fetched the Image
	/// first.
	/// </summary>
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
