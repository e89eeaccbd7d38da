using UnityEngine;

/// <summary>
/// Sits on InGameGUI's object, which fetches it; the store panel's items are in purchase_meta.
/// </summary>
public class store : MonoBehaviour
{
}
