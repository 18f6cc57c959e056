/*
 * Accumulates scaled play time from scene start; when a collider tagged Ship enters this trigger,
 * it passes that time to SP_Info's MissionPass and tells the Canvas's LevelMenus the mission
 * passed.
 */
using UnityEngine;

public class PortalMissionSuccess : MonoBehaviour {

	private	float	MissionTime;

	void Start () {
		
	}
	
	void Update () {
		if (Time.timeScale != 0.0f) {
			MissionTime = MissionTime + Time.deltaTime;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		//collide with rocket i guess
		if (other.tag == "Ship") {
			GameObject.FindWithTag ("SP_Info").GetComponent<SP_Info> ().MissionPass (MissionTime);
			GameObject.Find ("Canvas").GetComponent<LevelMenus>().MissionPass ();
		}
	}

	public float GetTime () {
		return MissionTime;
	}
}
