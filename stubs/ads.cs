// Stand-in for the ad service, which is not rebuilt: it sits on the object tagged "ads_obj" and
// only says that an ad was shown.
using UnityEngine;

public class ads : MonoBehaviour
{
    public void start_ad()
    {
        Debug.Log("ad shown");
    }
}
