/*
 * Sets up one level before play begins. Awake takes the level number from GameManager, spawns that
 * level's environment prefab, reads its array_start_pos, and spawns one enemy prefab for each
 * entry in its level_elements. OnEnable finds the in-game GUI and freezes time. Start hides
 * start_objs and fills the mission texts. start_the_game, which acts only once, resumes time,
 * hands control to the GUI, tutorial and sound objects, shows start_objs and then disables this
 * component.
 */
using UnityEngine;

using UnityEngine.UI;


public class game_starter : MonoBehaviour
{
	public bool play_it_is=false;

	public GUISkin skin;
	
	//this array will hold enemies prefabs with serial number same as serial in level elements
	public GameObject[] prefabs_enemy_objs; 
	public GameObject[] env_array;

	public Transform[] env_array_pos;

	private bool is_game_started=false;
	private int level_no;

	private InGameGUI gui_script;
	private bool once_called=false;



	public Text level_show_text;

	private array_start_pos pos_script;

	public GameObject start_panel;

	public GameObject[] start_objs;

	public Text require_score_text;
	public Text save_bullets_text;
	public Text more_then_rings_text;
	public Text more_then_ring_no_text;
	public Text remaining_time;



	void Awake()
	{
		// With play_it_is set, nothing is spawned here and level_no keeps its default of 0.
		if(play_it_is)
		{
			// The level's environment is already in the scene, tagged "env".
			pos_script = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>();
			return;
		}


		// A level of 0 means none was chosen, so it falls back to 1 and is written back.
		// Out-of-range levels also reset to 1: with five environments, levels 1 to 4 are valid and
		// level 5 becomes 1.
		level_no=GameManager.level_no;

		if(level_no==0)
		{
			level_no=1;
			GameManager.level_no=level_no;
		}

		if(level_no>=env_array.Length)
		{
			Debug.Log("level number is greater than what we have made");

			level_no=1;
			GameManager.level_no=level_no;
		}



		GameManager.level_no=level_no;
		//enemies require level_elements array   from env_objs

		if (env_array [level_no] != null) 
		{
			GameObject obj = Instantiate (env_array [level_no],env_array_pos[level_no].position,env_array_pos[level_no].rotation) as GameObject;

			pos_script = obj.GetComponent<array_start_pos> ();

			// array_no advances only after an enemy is spawned, so skipped elements use no spawn
			// position. With level_elements {0, -1, 2}, enemies go to positions 0 and 1.
			int array_no = 0;
			
			// create enemies
			foreach (int val in pos_script.level_elements) 
			{
				if (val < 0 || val >= prefabs_enemy_objs.Length) {
					continue;
				}
				
				// create item
				GameObject toclone = Instantiate (prefabs_enemy_objs [val],pos_script.array_enemy_pos [array_no].position, Quaternion.identity) as GameObject;
				
				
				
				// Only enemies of prefab index 0 are told their spawn index.
				if(val==0)
				{
					toclone.SendMessage("my_spawn_id",array_no);
				}
				array_no++;
			}


		
		}


	
	}

	void OnEnable ()
	{
		gui_script = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI>();

		gui_script.Mode = -1;

		// Only the first enable freezes time; it stays frozen until start_the_game.
		if(!is_game_started)
		{
			is_game_started = true;
			Time.timeScale=0;
		}

	}

	// Use this for initialization
	void Start () 
	{
		gui_script.Mode = -1;

		foreach(GameObject obj in start_objs)
		{
			if(obj!=null)
				obj.SetActive(false);
		}

		level_show_text.text=level_no.ToString();

		set_mission_desc_values();

	}
	// Update is called once per frame
	void Update () 
	{
		
	}


	public void start_the_game()
	{
		// Later calls do nothing, so time, GUI mode and coroutines are set up once.
		if(once_called)
			return;

		once_called=true;
		
		Time.timeScale=1;
		gui_script.Mode = 0;
		

		if (GameObject.FindGameObjectWithTag ("tut_manager")) 
		{
			GameObject.FindGameObjectWithTag ("tut_manager").SendMessage ("custom_start");
		}
		else{
			print("tut_manager not found");
		}


		StartCoroutine (gui_script.permit_to_fire ());

		if (GameObject.FindGameObjectWithTag ("interactive_sound") != null) 
		{
			// Random.Range(0,2) returns 0 or 1, so the line plays on half of starts, but always on
			// level 1.
			if(Random.Range(0,2)==0 || level_no==1)
			GameObject.FindGameObjectWithTag ("interactive_sound").SendMessage ("play_kill_them_all");
		}


		
		foreach(GameObject obj in start_objs)
		{
			if(obj!=null)
				obj.SetActive(true);
		}
		

		start_panel.SetActive (false);
		// Even if this component is enabled again, is_game_started stays true and time is not
		// frozen again.
		this.enabled = false;
	}

	
	float native_width= 1280f;
	float native_height = 800f; 
	

	public void set_mission_desc_values()
	{
		// Relies on pos_script from Awake, so the level needs an environment.
		require_score_text.text = pos_script.require_score.ToString ();
		save_bullets_text.text = pos_script.save_bullets.ToString ();
		more_then_rings_text.text = pos_script.more_than_rings.ToString ();
		more_then_ring_no_text.text = pos_script.more_than_value.ToString ();
		remaining_time.text = pos_script.star_time.ToString ();
	}




}
