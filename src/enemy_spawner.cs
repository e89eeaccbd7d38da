using UnityEngine;

public class enemy_spawner : MonoBehaviour
{
    /// <summary>
    /// Rockets a level allows; InGameGUI reads it as total_level_rockets.
    /// </summary>
    public static int max_rockets;
}
