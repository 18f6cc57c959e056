using UnityEngine;
//unless bool updated by trigger stay as rocket continuously calls ship is safe
public class FailIfOutOfSafeSpaceTrailer : MonoBehaviour {
	/// <summary>
	/// Same heartbeat rule as the mission boundary, but a miss only explodes the ship, with no
	/// mission fail.
	/// </summary>
	bool inSafeZone = true; //same bool concept as failIfOutOfSafeSpace just a different response
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (!inSafeZone) { //if the bool was not set to safe by ship since the last physics tick, we are out of the zone
			GameObject.FindWithTag("Ship").GetComponent<Rocket>().Explode();
			// Removed after a miss so the explosion cannot fire a second time.
			Destroy(this.gameObject); //destroy the gameobject that this script is on
		}
		inSafeZone = false; //change bool so next physics tick it becomes true
	}
	public void ShipIsSafe(){
		inSafeZone = true;
	}
}
