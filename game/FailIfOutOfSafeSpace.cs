using UnityEngine;

//attached to mission boundary
public class FailIfOutOfSafeSpace : MonoBehaviour {
	/// <summary>
	/// The ship must call ShipIsSafe during each physics step while inside the zone, or the mission
	/// fails on the next step.
	/// </summary>
	bool inSafeZone = true; //we leave this by default, i.e. its like the ship is already in the safe zone
	//no response if ship is in safezone, just set the bool back to safe
	//but will be set false in trigger exit, i.e. if ship actually leaves (shrinking boundary)

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Reaching here means no ShipIsSafe call came since the last step, so the ship is outside.
		if (!inSafeZone) { //if the bool was not set to safe by ship since the last physics tick, we are out of the zone
			// Records the failure, shows the fail menu, explodes the ship, freezes the HUD, then
			// removes this boundary so the failure cannot repeat.
			GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>().MissionFail();
			GameObject.Find ("Canvas").GetComponent<LevelMenus> ().MissionFail ();
			GameObject.FindWithTag("Ship").GetComponent<Rocket>().Explode();
			GameObject.FindWithTag("LevelHUDMenu").GetComponent<LevelHUDMenuSP>().SetShipExploded();
			Destroy(this.gameObject);
		}
		// Cleared at every step; only a fresh ShipIsSafe call before the next step keeps the ship
		// safe.
		inSafeZone = false; //change bool so next physics tick it becomes true
	}
	public void ShipIsSafe(){
		inSafeZone = true;
	}
}
