using UnityEngine;
using System.Collections;

public class remote_more_games : MonoBehaviour
{

    private string serverUrl = "http://www.moregames.example/armyTraining.html";
    // Use this for initialization
    void Start()
    {

        MoreApps();

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void MoreApps()
    {
        // Start a download of the given URL
        WWW www = new WWW(serverUrl);
        // Wait for download to complete
        StartCoroutine(WaitForRequest(www));
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        // Suspends this coroutine until the download finishes, without blocking frames.
        yield return www;

        // On a failed download the stored link is left unchanged.
        if (www.error == null)
        {
            links.more_games_link1 = www.text;
        }


    }
}
