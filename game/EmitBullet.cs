using UnityEngine;

public class EmitBullet : MonoBehaviour {

	bool emitEnabled = false;
	/// <summary>
	/// Zero means the first timed shot waits a full period; Enable fires its own shot at once.
	/// </summary>
	float emitTimer = 0f; //set to emitPeriod to emit immediately - set to 0f for no immediate emit
	public float emitPeriod = 0.25f;
	public float bulletSpeed = 10f;
	/// <summary>
	/// Local offset: x along right, y along up, z along forward.
	/// </summary>
	public Vector3 bulletOffset = new Vector3 (0f,1.1f,1f);
	/// <summary>
	/// Stat level; the shot scale is 1 + level * bSize_inc, so level 3 gives 1.3 times.
	/// </summary>
	float bSize_mod = 0f;
	/// <summary>
	/// Stat level; the extra speed is level * bSpeed_inc, so level 4 adds 2 to bulletSpeed.
	/// </summary>
	float bSpeed_mod = 0f; //injected from rocket ship by parent function
	float bSize_inc = 0.1f;
	float bSpeed_inc = 0.5f; //injected from rocket ship by parent function
	public AudioClip SoundFire; //plays when fire bullet
	Gravity Grav; //this is only needed to update its project list when we fire a bullet

	//prever not to store these and just pull reference from the prefab, but checking for null is computationally intensive
	GameObject LastBullet; //a transform per smoke particle might be used later
	Rigidbody2D LastBullet_RB; //we do want to keep track of them so we can have the most recent one do
	//other things, these last two assignments are just done once so its ok to check for null

	GameObject my_GO;
	Transform my_T;
	Rigidbody2D my_RB; //get its veloctity to add to bullets' velocity
	AudioSource my_AS;

	// Use this for initialization
	void Start () {
		my_GO = gameObject;
		my_T = transform;
		my_RB = my_GO.GetComponent<Rigidbody2D>();
		my_AS = my_GO.GetComponent<AudioSource>();
		Grav = GameObject.FindWithTag ("Gravity").GetComponent<Gravity> ();
	}
	// Update is called once per frame
	void Update () {
		if (emitEnabled){emitTimer += Time .deltaTime;} //this should accumulate until emit is done
		// Fires once the accumulated time passes emitPeriod; dropping to zero discards the
		// overshoot, so fire rate drifts down slightly at low frame rates.
		if (emitEnabled && emitPeriod < emitTimer) { //time to emit a bullet
			emitTimer = 0f;
			EmitThatBullet();
		}
	}

	/// <summary>
	/// Spawns one shot in front of the ship, moving with the ship's velocity plus muzzle speed
	/// along its up vector.
	/// </summary>
	void EmitThatBullet(){
		if (my_T != null) { //have to check because other objects may still be emitting when this GO is destroyed
			LastBullet = Instantiate (
				Resources.Load ("Prefabs/General/Bullet"), //instantiate a bullet prefab
				//place at our position, offset up a bit
				my_T.position + my_T.up * bulletOffset.y + my_T.right * bulletOffset.x + my_T.forward * bulletOffset.z,
				my_T.rotation) as GameObject; //make sure it has the same initial rotation
			// The Bullet prefab needs a Rigidbody2D here.
			LastBullet_RB = LastBullet.GetComponent<Rigidbody2D> ();
			//give speed, have to add in this game objects velocity
			LastBullet_RB.velocity = new Vector3 ( 
				my_RB.velocity.x,my_RB.velocity.y,0f) + my_T.up * (bulletSpeed+bSpeed_mod*bSpeed_inc); //z val = 0
			LastBullet_RB.transform.localScale *= (1f+bSize_mod*bSize_inc); //physics engine will sort out density calculation based on scale
			// New shots get gravity only after the gravity manager rescans for tagged projectiles.
			Grav.NeedUpdateProjectileList (); //let grav manager know it needs to update its projectil list for future physics calcs
			my_AS.PlayOneShot (SoundFire); //PlayOneShot allows concurrency
		}
	}

	//start and stop emission
	public void Enable(){
		emitEnabled = true;
		EmitThatBullet ();
		emitTimer = 0f; //reset whatever the state was
	}

	public void Disable(){emitEnabled=false;}

	public bool IsEmitEnabled(){
		return emitEnabled;
	}

	public void SetBSize(float val){
		bSize_mod = val;}

	public void SetBSpeed(float val){
		bSpeed_mod = val;}
}
