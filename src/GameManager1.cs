using UnityEngine;

/// <summary>
/// Sits on the main menu's camera. It holds the mute flags that the menu and the effects read, and
/// plays the click that the menu buttons send to the camera.
/// </summary>
public class GameManager1 : MonoBehaviour
{
    public static bool isSoundMute;
    public static bool isMusicMute;
    public static bool make_weapon_selection;
    public AudioClip click_clip;

    void Awake()
    {
        // "yes" means muted, as main_menu_1 saves it.
        isSoundMute = PlayerPrefs.GetString("Audio") == "yes";
        isMusicMute = PlayerPrefs.GetString("Music") == "yes";
    }

    public void Click()
    {
        if (!isSoundMute)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(click_clip);
        }
    }
}
