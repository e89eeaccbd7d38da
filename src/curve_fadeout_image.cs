/*
 * Fades a UI Image's alpha from initial_offset to final_offset along an animation curve, keeps its
 * RGB, and switches on the next_obj group partway through. Start does the first setup, and
 * OnEnable repeats it on every later enable. Update advances incrementStep each frame until it
 * reaches 1, then deactivates the object if should_disable is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class curve_fadeout_image : MonoBehaviour
{
    public AnimationCurve curve;
    private Vector3 targetToReach;
    private Vector3 currentPosition;
    [HideInInspector]
    public float incrementStep;
    private Transform thisTransform;
    private Color initial_color;
    private Color target_color;
    private Image this_image;
    public bool should_disable;
    public GameObject[] next_obj;
    private bool once;
    [Range(0f, 1f)]
    public float speed = 1f;
    public bool QuickSlideOnEnable = true;
    public Vector3 quickSlideDistance = new Vector3(-200f, 0f, 0f);
    private bool first_time = true;
    public float initial_offset = 0.5f;
    public float final_offset = 1f;
    void OnEnable()
    {
        // Skipped on the very first enable, which comes before Start; Start does that setup
        // itself.
        if (first_time)
            return;
        once = false;
        if (next_obj.Length > 0)
        foreach (GameObject obj in next_obj)
        {
            obj.SetActive(false);
        }
        this_image = GetComponent<Image>();
        initial_color = this_image.color;
        // Only alpha changes; e.g. a color of (1, 0.5, 0, 0.2) with final_offset 1 targets (1,
        // 0.5, 0, 1).
        target_color = new Vector4(initial_color.r, initial_color.g, initial_color.b, final_offset);
        if (QuickSlideOnEnable)
        {
            this_image.color= new Vector4(initial_color.r, initial_color.g, initial_color.b, initial_offset);
            incrementStep = 0;
        }
    }
	// Use this for initialization
	void Start () 
    {


        first_time = false;
        this_image = GetComponent<Image>();
        initial_color = this_image.color;
        target_color = new Vector4(initial_color.r, initial_color.g, initial_color.b, final_offset);
        if (QuickSlideOnEnable)
        {
            this_image.color = new Vector4(initial_color.r, initial_color.g, initial_color.b, initial_offset);
            incrementStep = 0;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The once flag makes the next objects switch on a single time per enable, at 40%
        // progress.
        if (incrementStep >= 0.4f && !once)
        {
            once = true;
            if (next_obj.Length > 0)
                foreach (GameObject obj in next_obj)
                {
                    obj.SetActive(true);
                }
        }
        if (incrementStep >= 1f)
        {
            if(should_disable)
            this.gameObject.SetActive(false);

            return;
        }
        // Time.deltaTime is scaled, so slowed or paused time stalls the normal step; the fixed
        // 0.03 per frame keeps the fade moving.
        if (Time.timeScale <= 0.9f)
        {
            incrementStep += 0.03f;
            this_image.color = Vector4.Lerp (this_image.color, target_color, incrementStep);
        }
        this_image.color = Vector4.Lerp(this_image.color, target_color, curve.Evaluate(incrementStep));
        // With speed 1 the fade takes one second of scaled time; with speed 0.5 it takes two.
        incrementStep += speed * Time.deltaTime;

	}
}
