using UnityEngine;

/// <summary>
/// Sits on each level's environment prefab, tagged "env": the enemies to place and the level's
/// goals.
/// </summary>
public class array_start_pos : MonoBehaviour
{
    // Indexes into game_starter.prefabs_enemy_objs, placed in turn at array_enemy_pos.
    public int[] level_elements;
    public Transform[] array_enemy_pos;
    public int require_score;
    public int save_bullets;
    public int more_than_rings;
    public int more_than_value;
    public int total_bullets;
    // Seconds.
    public float star_time;
    public float total_time;
}
