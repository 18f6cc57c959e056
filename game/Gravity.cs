using UnityEngine;
using System.Collections.Generic;

public class Gravity : MonoBehaviour {
	public float sgConstant = 100f; //applies to ships only
	public float pgConstant = 100f; //applies to projectiles only //only bullets right now
	/// <summary>
	/// Scales the distance before squaring: the force falls as 1/(d*dConstant)^2, so with 0.1 a
	/// distance of 10 counts as 1.
	/// </summary>
	public float dConstant = 0.1f;

	List<Rocket> Ships;
	List<Rigidbody2D> Planets;
	List<Rigidbody2D> Projectiles;

	//for when the player fires a bullet - indicates it needs to add that one to its list
	bool [] needProjectileUpdate = new bool[2]; //two positions - first means we need to updated ProjectileList, second means we made the update
	bool [] needShipUpdate= new bool[2]; //same deal, can be used when ship comes back from drone mode

	void Awake()
	{
		// Builds the lists in Awake so the first Update never walks a null list.
		UpdateAll ();
	}

	// Update is called once per frame
	void Update () {
		// Rebuilds on the request frame and again on the frame after, when [1] is cleared.
		if (needProjectileUpdate [0] || needProjectileUpdate [1]){ //bool first true - triggered, bool second false - no yet updated
			UpdateProjectileList();} //activated by projectile when created at runtime
		// The ship update only sets [1] and nothing here clears it, so after one request the ship
		// list is rebuilt on every frame.
		if (needShipUpdate [0] || needShipUpdate [1]){ //bool first true - triggered, bool second false - no yet updated
			UpdateShipList();} //activated by ship when in drone mode, i.e. no gravity applied
		if (needProjectileUpdate [0]) { //if its true - need to set first true to false
			needProjectileUpdate [0] = false;
			needProjectileUpdate [1] = true; //set to true to indicate to next update call that it is updated already
		}
		if (needShipUpdate [0]) { //if its true - need to set first true to false
			needShipUpdate [0] = false;
			needShipUpdate [1] = true; //set to true to indicate to next update call that it is updated already
		}

		Vector3 dist;
		Vector3 gForce;
		foreach (Rocket thisShip in Ships) { //all planets apply to each ship, but not projectiles
			// Ships with the grav drive on get no planet pull and no training wheel update.
			if (!thisShip.GetGravDriveOn()){ //as long as were not actively thrusting the engines
				Vector3 totalPull = Vector3.zero;
				foreach (Rigidbody2D thisPlanet in Planets) {
					dist = thisPlanet.transform.position - thisShip.transform.position;
					// Pull is mass times mass over scaled distance squared, times deltaTime and
					// sgConstant; a ship at a planet's exact centre gives a zero vector divided by
					// zero.
					gForce = dist.normalized*(Time.deltaTime*sgConstant*thisShip.GetRB().mass*thisPlanet.mass/Mathf.Pow(dConstant*dist.magnitude,2f));
					thisShip.GetRB().AddForce(gForce);
					// Sum of all planet pulls, given to every training wheel child.
					totalPull += gForce; //for the training wheels to work
				}
				//get rid of training wheels with Grav Drive Active
				foreach (SP_TrainingWheel_G stwg in thisShip.transform.GetComponentsInChildren<SP_TrainingWheel_G>()) {
					stwg.UpdateGravPull(totalPull);};
			}
		}
		// Projectiles feel planets only; nothing attracts ships and projectiles to each other.
		foreach (Rigidbody2D thisProjectile in Projectiles) { //does all planets, to each projectile
			foreach (Rigidbody2D thisPlanet in Planets) {
				dist = thisPlanet.transform.position - thisProjectile.transform.position;
				gForce = dist.normalized*(Time.deltaTime*pgConstant*thisProjectile.mass*thisPlanet.mass/Mathf.Pow(dConstant*dist.magnitude,2f));
				thisProjectile.AddForce(gForce);
			}
		}

	}

	void UpdateAll(){
		UpdateShipList ();
		UpdatePlanetList ();
		UpdateProjectileList ();
	}

	/// <summary>
	/// Only objects tagged "Ship" that carry a Rocket are kept.
	/// </summary>
	void UpdateShipList (){
		Rocket rocket; 
		List<Rocket> temp = new List<Rocket>();
		foreach (GameObject thisShip in GameObject.FindGameObjectsWithTag("Ship")) {
			rocket = thisShip.GetComponent<Rocket>();
			if (rocket != null) {
				temp.Add(rocket);}
		}
		Ships = temp;
	}

	/// <summary>
	/// Only objects tagged "Planet" that carry a Rigidbody2D are kept; their mass sets the pull.
	/// </summary>
	void UpdatePlanetList(){
		Rigidbody2D rb;
		List<Rigidbody2D> temp = new List<Rigidbody2D> ();
		foreach (GameObject thisObj in GameObject.FindGameObjectsWithTag("Planet")) {
			rb = thisObj.GetComponent<Rigidbody2D>();
			if (rb != null) {temp.Add (rb);}
		}
		Planets = temp;
	}

	void UpdateProjectileList(){
		Rigidbody2D rb;
		List<Rigidbody2D> temp = new List<Rigidbody2D> ();
		foreach (GameObject thisObj in GameObject.FindGameObjectsWithTag("Projectile")) {
			rb = thisObj.GetComponent<Rigidbody2D>();
			if (rb != null) {temp.Add (rb);}
		}
		Projectiles = temp;
		// Clears the follow-up flag, so one request causes exactly two rebuilds.
		needProjectileUpdate [1] = false; //now that we updated it, set this bool to false
	}

	public void NeedUpdateProjectileList(){ //tells the script to get a new projectile list in the next cycle
		needProjectileUpdate[0]=true;
	}

	public void NeedUpdateShipList(){ //tells the script to get a new ship list in the next cycle
		needShipUpdate[0]=true;
	}

}
