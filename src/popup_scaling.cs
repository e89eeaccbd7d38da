/*
 * Pops an object in by growing its uniform scale from initial_scale_factor to final_scale_factor
 * along an animation curve, and switches on next_obj partway through. When is_sound_depended is
 * set, a hit clip plays at the start, progress is paced by the clip's length, and a one-off effect
 * is spawned at 30%. Start does the first setup and OnEnable repeats it on every later enable. The
 * public incrementStep lets other scripts, such as level_success, wait on the pop's progress.
 */
using UnityEngine;

public class popup_scaling : MonoBehaviour
{
    public AnimationCurve curve;
    private Vector3 targetToReach;
    private Vector3 currentPosition;
    [HideInInspector]
    public float incrementStep;
    private Transform thisTransform;
    public GameObject[] next_obj;
    private bool once ;
    private bool effect_spawned;

    private Vector3 start_scale;
    private Vector3 final_scale;
    public float initial_scale_factor;
    public float final_scale_factor;

    public bool is_sound_depended;
    public AudioClip hit_sound;
    private AudioSource sound_player;
    private float sound_time;
    public GameObject sound_end_effect;

    [Range(0f, 1f)]
    public float speed = 1f;
    public bool QuickSlideOnEnable = true;
    public Vector3 quickSlideDistance = new Vector3(-200f, 0f, 0f);
    private bool first_time = true;
    public float instantiate_z_pos = -22f;
    void OnEnable()
    {
        // The first enable comes before Start, which does this setup itself.
        if (first_time)
            return;
        // Resetting both flags lets next_obj and the end effect fire again on each re-enable.
        once = false;
        effect_spawned = false;
        if (next_obj.Length > 0)
            foreach (GameObject obj in next_obj)
            {
                obj.SetActive(false);
            }
        thisTransform = GetComponent<Transform>();
        targetToReach = thisTransform.position;
        if (QuickSlideOnEnable)
        {
            transform.localScale = new Vector3(initial_scale_factor, initial_scale_factor, initial_scale_factor);
            incrementStep = 0;
            // The hit sound only plays while sound is not muted. Update paces progress by the
            // clip's length either way, so a muted pop still grows to its final scale.
            if (is_sound_depended && !GameManager1.isSoundMute)
            {
                // The AudioSource is fetched only when the clip is actually played.
                sound_player = GetComponent<AudioSource>();
                
                sound_player.PlayOneShot(hit_sound,1f);

                sound_time = hit_sound.length;
                once = false;
            }
        }
    }
    void Start()
    {
        first_time = false;
        once = false;
        if (next_obj.Length > 0)
            foreach (GameObject obj in next_obj)
            {
                obj.SetActive(false);
            }      
        if (QuickSlideOnEnable)
        {
            transform.localScale = new Vector3(initial_scale_factor, initial_scale_factor, initial_scale_factor);
            incrementStep = 0;
            if (is_sound_depended && !GameManager1.isSoundMute)
            {
                sound_player = GetComponent<AudioSource>();
                sound_player.PlayOneShot(hit_sound, 1f);
                sound_time = hit_sound.length;
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // Fires once per enable, at 40% progress.
        if (incrementStep >= 0.4f && !once)
        {
            once = true;
            if (next_obj.Length > 0)
                foreach (GameObject obj in next_obj)
                {
                    obj.SetActive(true);
                }
        }
        // At full progress Update stops touching the scale, which keeps its last lerped value.
        if (incrementStep >= 1f)
        {
                return;
        }
        // Time.deltaTime is scaled, so at timeScale 0 the regular step adds nothing; the fixed
        // 0.03 per frame keeps the pop running while paused.
        if (Time.timeScale <= 0.1f)
        {
            incrementStep += 0.03f;
            
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(final_scale_factor, final_scale_factor, final_scale_factor), curve.Evaluate(incrementStep));

        }

        if (is_sound_depended)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(final_scale_factor, final_scale_factor, final_scale_factor), curve.Evaluate(incrementStep));
            // Progress is paced to the clip: a 0.5 second clip adds deltaTime / 0.5 each frame and
            // reaches 1 after half a second.
            incrementStep += (Time.deltaTime / hit_sound.length);
            // Spawns sound_end_effect once, at 30% progress. It is placed at the fixed depth
            // instantiate_z_pos, not this object's z.
            if (incrementStep >= 0.3f && !effect_spawned)
            {
                effect_spawned = true;
                Instantiate(sound_end_effect, new Vector3(transform.position.x, transform.position.y, instantiate_z_pos), Quaternion.identity);
            }
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(final_scale_factor, final_scale_factor, final_scale_factor), curve.Evaluate(incrementStep));
            // With speed 1 the pop takes one second of scaled time.
            incrementStep += speed * Time.deltaTime;
        }
	}
}
