/*
 * Runs a loading screen: start_loading or start_loading_loaded begins an asynchronous scene load
 * whose progress drives two fill bars and a percentage text, while Update cycles the LOADING dots.
 * The scene is held back from activating until progress reaches 0.9 and a further hold of 15
 * frames has passed. After that, loaded flips and the scene is allowed to activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loading_text : MonoBehaviour {

    /// <summary>
    /// Static, so it outlives scene loads: the first loading screen in a run shows tips[0], and
    /// later ones show a random tip.
    /// </summary>
    public static int started = 0;

    public Text loading_string;
    public GameObject[] objs;
    public Text percentage_loaded;
    public Image loading_bar;
    public Image loading_blips;
    public GameObject[] tips;
    private int changer;
    private int looper;
    private bool loaded;
    private bool next_pressed;
    private int counter;
    
    void Start()
    {
        if (tips.Length > 0)
        {
            if (started == 0)
            {
                started = 1;
                tips[0].SetActive(true);
            }
            else
            {

                int rand = Random.Range(0, tips.Length);
                tips[rand].SetActive(true);
            }
        }
        counter = 0;
    }
	void OnEnable()
    {
        loaded = false;
        if (objs.Length > 0)
        {
            foreach (GameObject obj in objs)
            {
                if (obj != null)
                {
                    obj.SetActive(false);
                }
            }
        }
    }


    void Update()
    {
        looper++;
        // Every 8 frames the dot count steps, cycling through ..., . and .. via changer % 3.
        if (looper >= 8)
        {
            looper = 0;
            changer++;
            assign_string();
        }
    }
    public void start_loading(string scene_name)
    {
        StartCoroutine(AsynchronousLoad(scene_name));
    }
    public void start_loading_loaded()
    {
        string scene = SceneManager.GetActiveScene().name;
        StartCoroutine(AsynchronousLoad(scene));
    }
    IEnumerator AsynchronousLoad(string scene)
    {
        
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // With activation disabled, Unity's progress stops at 0.9 until allowSceneActivation is
        // set to true.
        ao.allowSceneActivation = false;
        
        while (!ao.isDone)
        {
            // [0, 0.9] > [0, 1]
            float progress = Mathf.Clamp01(ao.progress / 0.9f);

            // The bars use raw progress while the text uses the rescaled value; e.g. progress 0.45
            // fills the bars to 0.45 but shows 50%.
            loading_bar.fillAmount = ao.progress;
            loading_blips.fillAmount = ao.progress;
            float progress_float = progress * 100;
            int percentage = (int)progress_float;
            if (ao.progress == 0.9f)
            {
                loading_bar.fillAmount = 1f;
                // counter counts the frames spent at 0.9; the bars stay at 0.98 and show 99% for
                // 15 frames before Done and activation.
                if (counter >= 15)
                {
                    loaded = true;
                    percentage_loaded.text = "Done";
                    loading_bar.fillAmount = 1f;
                    loading_blips.fillAmount = 1f;
                    ao.allowSceneActivation = true;
                }
                else
                {
                    loading_bar.fillAmount = 0.98f;
                    loading_blips.fillAmount = 0.98f;
                    counter++;
                    percentage_loaded.text = "99%";
                }
            }
            else
            {
                percentage_loaded.text = percentage.ToString()+ "%";
            }
            yield return null;
        }
    }
    public void onlick_next_pressed()
    {
        // next_pressed is only set once loading has finished.
        if(loaded)
        next_pressed = true;
    }
    public void assign_string()
    {
        if (!loaded)
        {
            if (changer % 3 == 0)
            {
                loading_string.text = "LOADING ...";
            }
            else if (changer % 3 == 1)
            {
                loading_string.text = "LOADING .";
            }
            else
            {
                loading_string.text = "LOADING ..";
            }
        }
        else
        {
            loading_string.text = "Wait! Loading Completed";
        }

    }
}
