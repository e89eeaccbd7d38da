using UnityEngine;

/// <summary>
/// Sits on the object tagged "store_item_controller". It spends the saved air strikes and medic
/// packs and hands their counts to InGameGUI.
/// </summary>
public class store_item_controller : MonoBehaviour
{
    private InGameGUI gui_script;

    void Start()
    {
        calculate_variable_values();
    }

    public void calculate_variable_values()
    {
        gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        // No shield count is saved, so none is handed on.
        gui_script.set_items_gui_values(PlayerPrefs.GetInt("air_strike_count"), PlayerPrefs.GetInt("medic_pack_count"), 0);
    }

    public void bombard_enemies()
    {
        PlayerPrefs.SetInt("air_strike_count", PlayerPrefs.GetInt("air_strike_count") - 1);
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("shooting_target"))
        {
            Destroy(enemy);
        }
        calculate_variable_values();
    }

    public void use_medic_kit()
    {
        PlayerPrefs.SetInt("medic_pack_count", PlayerPrefs.GetInt("medic_pack_count") - 1);
        calculate_variable_values();
        gui_script.health_changes(0);
    }
}
