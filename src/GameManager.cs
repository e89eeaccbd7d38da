using UnityEngine;

/// <summary>
/// Sits beside InGameGUI on the object tagged "ingamegui" and holds the level being played. A win
/// or loss is handed to InGameGUI, which ends the level.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static int level_no;

    public void game_win_called()
    {
        gameObject.GetComponent<InGameGUI>().game_is_ended(true);
    }

    public void game_lost_called()
    {
        gameObject.GetComponent<InGameGUI>().game_is_ended(false);
    }
}
