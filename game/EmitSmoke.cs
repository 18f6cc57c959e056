using UnityEngine;

public class EmitSmoke : MonoBehaviour {
	
	bool emitEnabled = false;
	bool emitGravSmokeEnabled = false;
	/// <summary>
	/// Zero delays the first timed puff by a full period; EnableEmit makes its own first puff.
	/// </summary>
	float emitTimer = 0f; //set to emitPeriod to emit immediately - set to 0f for no immediate emit
	public bool startGravSmokeEnabled = false; //turns on grav drive
	public bool gravSmokeIsChild = false;
	public float emitPeriod = 0.1f;
	public float smokeSpeed = 2f; //opposite to ship's velocity direction, due to expulsion of "smoke"
	public Vector3 smokeOffset = new Vector3(0f,0f,1);
	/// <summary>
	/// Applied as a uniform scale to each grav drive puff.
	/// </summary>
	public float smokeScale = 1f; //only used by gravity smoke, otherwise there is probably a scale modifier buried in the emitterPPS prefab
	public AudioClip SoundEngineOn; //loaded into my_AS
	public AudioClip SoundEngineBoostOn; //loop when boost active

	//prever not to store these and just pull reference from the prefab, but checking for null is computationally intensive
	//also note the particle is not a prefab, its just a GameObject required for the particle system
	GameObject BoostInd_GO; //boost indicator game object
	GameObject LastSmoke; //a transform per smoke particle might be used later
	Rigidbody2D LastSmoke_RB; //we do want to keep track of them so we can have the most recent one do
	//other things, these last two assignments are just done once so its ok to check for null

	GameObject my_GO;
	Transform my_T;
	Rigidbody2D my_RB; //get its veloctity to add to smoke's velocity
	Rocket my_R; //get within of boost, required for emit smoke
	AudioSource my_AS; //audio source required for when emit enabled

	void Awake () {
		my_GO = gameObject;
		my_T = transform;
		my_RB = my_GO.GetComponent<Rigidbody2D>();
		my_R = my_GO.GetComponent<Rocket> ();
		my_AS = my_GO.GetComponent<AudioSource>();
		// Done in Awake so grav smoke can begin before any other script's Start calls the enable
		// methods.
		if (startGravSmokeEnabled) {emitGravSmokeEnabled = true;}
	}

	// Update is called once per frame
	void Update () {

		// The boost indicator is only handled when a Rocket is present on this object.
		if (my_R != null) {
			// Creates a single indicator when boost begins and destroys it when boost ends; the
			// null check stops a new one being spawned every frame.
			if(my_R.IsBoosting() && BoostInd_GO == null){
				BoostInd_GO = Instantiate (
					Resources.Load ("Sprites/Boost_Ind"), //the boost indicator prefab
					Vector3.zero,Quaternion.identity) as GameObject;
				// Parented so the indicator follows the ship; local values are reset afterwards so
				// it sits exactly on the ship.
				BoostInd_GO.transform.SetParent(my_T);
				BoostInd_GO.transform.localPosition = Vector3.zero; //zero it out to align with my_t
				BoostInd_GO.transform.localRotation = Quaternion.identity; //no rotation
				BoostInd_GO.transform.localScale = new Vector3(1,1,1);} //no scale change from prefab
			else if ((!my_R.IsBoosting()) && BoostInd_GO != null){ //make sure to destroy the particle if boost ends
				Destroy (BoostInd_GO);}
			}

		if (emitEnabled || emitGravSmokeEnabled) {
			// One shared timer for both smoke kinds, so each tick that emits handles both of them.
			emitTimer += Time .deltaTime; //this should accumulate until emit is done
			if (emitEnabled) {
				// Switches clip only when it differs, because calling Play again every frame would
				// restart the sound.
				if (my_R.IsBoosting()){ //see if engines are boosting which changes sound--refuses to loop engine on
					if (my_AS.clip != SoundEngineBoostOn){ //only start it if it wasnt playing already
						my_AS.clip = SoundEngineBoostOn;
						my_AS.Play();}
				}
				else if (my_AS.clip != SoundEngineOn){ //make sure we arent already playing that clip
					my_AS.clip = SoundEngineOn;
					my_AS.Play();}
			}

			if (emitPeriod < emitTimer) { //time to emit smoke
				emitTimer = 0f;
				if (emitEnabled) {EmitThatSmoke();}
				if (emitGravSmokeEnabled) {EmitGravDriveSmoke();} //will accumulate param with emitTime
			}
		}
	}

	/// <summary>
	/// Smoke is thrown backwards along -up; boost doubles its speed, for example 2 becomes 4, so
	/// the trail spreads wider.
	/// </summary>
	void EmitThatSmoke(){
		float speedFactor = 1f; //make speed appear to change in width, esp. when boosting
		// This needs a Rocket; emitting normal smoke without one fails here.
		if (my_R.IsBoosting()) {speedFactor *= 2f;}
		LastSmoke = Instantiate (
			Resources.Load ("Prefabs/General/Smoke"), //instantiate a smoke prefab
			//place at our position, offset up a bit
			my_T.position + smokeOffset, 
			my_T.rotation) as GameObject; //make sure it has the same initial rotation
		LastSmoke_RB = LastSmoke.GetComponent<Rigidbody2D> ();
		//give speed, have to add in this game objects velocity
		LastSmoke_RB.velocity = new Vector3 (
			my_RB.velocity.x,my_RB.velocity.y,0f) - my_T.up * smokeSpeed*speedFactor; //z val = 0
	}

	/// <summary>
	/// Grav drive smoke has no physics body, only position, rotation and scale.
	/// </summary>
	void EmitGravDriveSmoke(){
		LastSmoke = Instantiate (
			Resources.Load ("Prefabs/General/GravSmoke"), //instantiate a smoke prefab
			//place at our position, offset up a bit
			my_T.position + smokeOffset, 
			my_T.rotation) as GameObject; //make sure it has the same initial rotation
		LastSmoke.transform.localScale = Vector3.one * smokeScale;
		// With this set, the puff moves and turns with the ship, not staying where it was spawned.
		if (gravSmokeIsChild){
			LastSmoke.transform.parent = my_T; //have to do this to rotate around correct point of origin
		}
		//no rigidbod; for these guys, since they are just at the planet that it thinks it is on
	}

	//start and stop emission
	public void EnableEmit(){
		emitEnabled = true;
		EmitThatSmoke (); //do a first emit
		emitTimer = 0f; //reset whatever the state was
		my_AS.clip = SoundEngineOn;
		my_AS.Play ();
	}

	public void DisableEmit(){
		emitEnabled=false;
		my_AS.Stop ();
	}

	public void EnableGravEmit(){emitGravSmokeEnabled = true;}
	public void DisableGravEmit(){emitGravSmokeEnabled=false;}
}
