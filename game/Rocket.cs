/*
 * Drives one ship's 2D physics body from player buttons or from a fixed AI routine. Each unpaused
 * frame, Update advances the boost and grav-drive meters, reads the thrust, rotate, fire and
 * toggle buttons, adds force, and grows a fuel counter; when paused or exploded, it turns smoke,
 * boost and guns off instead. Ship stats come from the sibling Ship component through
 * BecomeShipByIndex, which sets meter limits, bullet size and speed, sprite, collider and gib
 * prefab. Awake caches every component, so it must run before Start applies awake_ai_routine.
 * Explode spawns gibs, hides the ship and destroys it five seconds later.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

	//tweakables
	public float	thrustFactor	= 350.0f;
	/// <summary>
	/// Scales thrust force while boosting, and also the fuel counter's growth rate.
	/// </summary>
	public float	boostMult		= 1.5f;
	public	bool	controllable	= true;

	//fields needed
	private	int		ship_attr_boost;
	private	int		ship_attr_accel;
	private	int		ship_attr_gravdr;
	private	string	ship_attr_gib_path		= "Prefabs/Networked/N_Gibs_Classic";

	/// <summary>
	/// Each boost point adds 0.2 s to the boost meter's 1.0 s base, e.g. boost 3 gives a 1.6 s
	/// limit.
	/// </summary>
	private	float	ship_attr_boost_inc		= 0.2f;
	/// <summary>
	/// Each grav-drive point adds 0.5 s to its 1.0 s base, e.g. 2 points give a 2.0 s limit.
	/// </summary>
	private	float	ship_attr_gravdr_inc	= 0.5f;

	//hidden tweakables
	private	float	boost_limit_base		= 1.0f;
	private	float	gravdr_limit_base		= 1.0f;
	private	float	GravDriveThrustFactor	= 1.0f;

	//timers, logics
	private float	TotalFuelTimer		= 0.0f;
	/// <summary>
	/// Counts up while boosting and drains at one per second otherwise, staying between zero and
	/// the boost limit.
	/// </summary>
	private	float	boost_timer			= 0.0f;
	private float	gravdr_timer		= 0.0f;
	private	Vector3	thrustVec3			= new Vector3(0.0f,0.0f,0.0f);
	private bool	GravDriveOn;
	private	bool	boosting;
	private bool	thrusting;
	private bool	exploded			= false;
	
	//AI
	private const int	AI_R_GRDRSPIN		= 1;
	/// <summary>
	/// Applied in Start; any value other than AI_R_GRDRSPIN sets the routine but triggers nothing.
	/// </summary>
	public	  int		awake_ai_routine;
	
	//private
	private	int		ai_routine;
	private	GameObject		my_GO;
	private	Transform		my_T;
	private	Rigidbody2D		my_RB;
	private	EmitSmoke		my_ES;
	private	EmitBullet		my_EB;
	private	AudioSource		my_AS;
	private Ship			my_Ship;
	private SpriteRenderer	my_SR;
	
	//Audio
	public AudioClip		SoundGravDOn;
	public AudioClip		SoundGravDOff;
	public AudioClip		SoundCollide;
	public AudioClip		SoundHit;
	public AudioClip		SoundExplode;

	void Awake () {
		my_GO	= this.gameObject;
		my_T	= this.transform;
		my_RB	= my_GO.GetComponent<Rigidbody2D>();
		my_ES	= my_GO.GetComponent<EmitSmoke>();
		my_EB	= my_GO.GetComponent<EmitBullet>();
		my_AS	= my_GO.GetComponent<AudioSource>();
		my_Ship	= my_GO.GetComponent<Ship>();
		my_SR	= my_GO.GetComponent<SpriteRenderer> ();
	}

	void Start () {
		SetAIRoutine (awake_ai_routine);
	}

	void Update () {
		if(Time.timeScale != 0.0f && exploded == false) {
			//Boosting
			if(boosting) {
				// The timer is clamped to the limit and boosting ends once it fills, e.g. limit
				// 1.6, timer 1.58 plus 0.03 gives 1.6 and boosting stops.
				if(boost_timer < boost_limit_base + ship_attr_boost_inc*ship_attr_boost) {
					boost_timer = boost_timer + Time.deltaTime;
				}
				if(boost_timer >= boost_limit_base + ship_attr_boost_inc*ship_attr_boost) {
					boost_timer = boost_limit_base + ship_attr_boost_inc*ship_attr_boost;
					boosting = false;
				}
			} else {
				if(boost_timer > 0) {
					boost_timer = boost_timer - Time.deltaTime;
					if(boost_timer < 0) {
						boost_timer = 0;
					}
				}
			}
			
			//Grav Drive
			if(controllable || ai_routine != AI_R_GRDRSPIN) {
				if(GravDriveOn) {
					if(gravdr_timer < gravdr_limit_base + ship_attr_gravdr_inc*ship_attr_gravdr) {
						gravdr_timer = gravdr_timer + Time.deltaTime;
					} 
					if(gravdr_timer >= gravdr_limit_base + ship_attr_gravdr_inc*ship_attr_gravdr) {
						gravdr_timer = gravdr_limit_base + ship_attr_gravdr_inc*ship_attr_gravdr;
						GravDriveTurnOff();
					}
				} else {
					if(gravdr_timer > 0) {
						gravdr_timer = gravdr_timer - Time.deltaTime;
						if(gravdr_timer < 0) {
							gravdr_timer = 0;
						}
					}
				}
			}

			//Check if Boosting
			if (controllable && Input.GetButtonDown("Boost1") && boost_timer < 0.8 * (boost_limit_base + ship_attr_boost_inc*ship_attr_boost) ) {
				boosting	= true;
			}
			if (controllable && Input.GetButtonUp ("Boost1")) {
				boosting	= false;
			}
			
			//Get and add thrust
			if (controllable && thrusting) {
				// Force per frame along the ship's up axis is (thrustFactor + 10 × accel) ×
				// deltaTime, e.g. accel 5 gives 400 × deltaTime, times 1.5 when boosting.
				thrustVec3	= my_T.up * ((thrustFactor+10*ship_attr_accel)* Time.deltaTime);
				if (boosting) {
					thrustVec3	*=	boostMult;
				}
				if (GravDriveOn) {
					thrustVec3	*= GravDriveThrustFactor;
				}
				my_RB.AddForce (new Vector2 (thrustVec3.x, thrustVec3.y));
				if (Time.timeScale != 0.0f) {
					if (IsBoosting ()) {
						TotalFuelTimer += Time.deltaTime * 45.0f * boostMult;
					} else {
						TotalFuelTimer += Time.deltaTime * 45.0f * 1.0f;
					}
				}
			}
			
			//Check if thrusting, show smoke
			if (controllable && (Input.GetButtonDown ("Thrust1"))) {
				thrusting	= true;
				my_ES.EnableEmit ();
			}
			if (controllable && (Input.GetButtonUp ("Thrust1"))) {
				thrusting	= false;
				my_ES.DisableEmit ();
			}
			
			//Rotation
			if ((controllable && Input.GetButton ("RotRight1")) || (!controllable && ai_routine == AI_R_GRDRSPIN)) {
				my_RB.angularVelocity	= -180.0f;
			} else if (controllable && Input.GetButton ("RotLeft1")) {
				my_RB.angularVelocity	= 180.0f;
			} else {
				my_RB.angularVelocity	= 0.0f;
			}
			
			//Check if firing
			if (controllable && Input.GetButtonDown ("Fire1")) {
				my_EB.Enable();
			}

			if (controllable && Input.GetButtonUp ("Fire1")) {
				my_EB.Disable();
			}

			// The spinning AI fires again when play resumes after a pause turned its guns off.
			if (!controllable && ai_routine == AI_R_GRDRSPIN && !my_EB.IsEmitEnabled()) {
				my_EB.Enable();
			}

			//Check if GravDrive Toggled
			if (controllable && Input.GetButtonDown("GravDriveToggle1")) {
				// The grav drive follows the same 80% rule to switch on; pressing the button while
				// it is on always switches it off.
				if (!GravDriveOn && gravdr_timer < 0.8 * (gravdr_limit_base + ship_attr_gravdr_inc*ship_attr_gravdr) ) {
					GravDriveTurnOn();
				} else if (GravDriveOn) {
					GravDriveTurnOff();
				}
			}
		} else {
			// Paused or exploded: smoke, boost and guns are forced off every frame.
			my_ES.DisableEmit();
			boosting	= false;
			my_EB.Disable();
		}
	}

	void OnCollisionEnter2D (Collision2D coll) {
		my_AS.PlayOneShot(SoundCollide);
	}

	public bool GetGravDriveOn () {
		return GravDriveOn;
	}

	public Rigidbody2D GetRB() {
		return my_RB;
	}

	public	bool	IsBoosting () {
		return boosting;
	}

	private void GravDriveTurnOn () {
		GravDriveOn	= true;
		my_AS.PlayOneShot(SoundGravDOn);
		my_ES.EnableGravEmit();
	}

	private void GravDriveTurnOff () {
		GravDriveOn	= false;
		my_AS.PlayOneShot(SoundGravDOff);
		my_ES.DisableGravEmit();
	}

	/// <summary>
	/// Boost and grav-drive timers reset here, so a new ship starts with full meters.
	/// </summary>
	public void SetSAAll (int boost, int accel, int bsize, int bspeed, int grdrive, string spritepath, Vector2[] colliderpath, string gibs) {
		SetSABoost (boost);
		SetSAAccel (accel);
		SetSABSize (bsize);
		SetSABSpeed (bspeed);
		SetSAGravDr (grdrive);
		SetSprite (spritepath);
		SetCPath (colliderpath);
		SetGibPath (gibs);
	}
	
	private void SetSABoost (int val) {
		ship_attr_boost = val;
		boost_timer = 0;
	}
	
	private void SetSAAccel (int val) {
		ship_attr_accel = val;
	}
	
	private void SetSABSize (int val) {
		my_EB.SetBSize (val);
	}
	
	private void SetSABSpeed (int val) {
		my_EB.SetBSpeed (val);
	}
	
	private void SetSAGravDr (int val) {
		ship_attr_gravdr = val;
		gravdr_timer = 0;
	}

	private void SetSprite (string val) {
		my_SR.sprite = (Sprite)Resources.Load(val, typeof(Sprite));
	}

	private void SetCPath (Vector2[] val) {
		// Replaces collider path 0 with the ship's outline.
		my_GO.GetComponent<PolygonCollider2D>().SetPath(0, val);
	}

	private void SetGibPath (string val) {
		ship_attr_gib_path = val;
	}

	private void PullShipAttributes () {
		SetSAAll (my_Ship.GetBoost (), my_Ship.GetAccel (), my_Ship.GetBSize (), my_Ship.GetBSpeed (), my_Ship.GetGravDr (), my_Ship.GetSpritePath (), my_Ship.GetCPath (), my_Ship.GetGibsPath ());
	}

	/// <summary>
	/// Ship selects the stats first; PullShipAttributes then copies them into this rocket.
	/// </summary>
	public void BecomeShipByIndex (int val) {
		my_Ship.BecomeShipByIndex (val);
		PullShipAttributes ();
	}

	public float GetTotalFuelTimer () {
		return TotalFuelTimer;
	}

	/// <summary>
	/// Remaining share of the meter, e.g. timer 0.4 with limit 1.6 gives 0.75; GetGravDrFraction
	/// works the same way.
	/// </summary>
	public float GetBoostFraction () {
		return 1.0f - boost_timer/(boost_limit_base + ship_attr_boost_inc*ship_attr_boost);
	}

	public float GetGravDrFraction () {
		return 1.0f - gravdr_timer/(gravdr_limit_base + ship_attr_gravdr_inc*ship_attr_gravdr);
	}

	public void SetAIRoutine (int i) {
		ai_routine = i;
		switch (i) {
		case AI_R_GRDRSPIN:
			GravDriveTurnOn ();
			my_EB.Enable();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only the first call acts; exploded also stops Update's controls.
	/// </summary>
	public void Explode () {
		if (exploded == false) {
			GameObject gibs = Instantiate(Resources.Load(ship_attr_gib_path), transform.position, transform.rotation) as GameObject;

			//Copy RB Velocity
			for ( int i = 0; i < gibs.transform.childCount; i++ ) {
				gibs.transform.GetChild(i).GetComponent<Rigidbody2D>().velocity = my_RB.velocity;
			}

			exploded	= true;
			// Destruction waits five seconds while the ship is already hidden and non-colliding.
			Invoke ("DestroyNow", 5.0f);
			my_AS.Stop();
			my_SR.enabled = false;
			gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			my_AS.PlayOneShot(SoundExplode);
		}
	}

	public void DestroyNow () {
		// Gravity is told to refresh its ship list before this object is destroyed.
		GameObject.FindWithTag("Gravity").GetComponent<Gravity>().NeedUpdateShipList();
		Destroy(gameObject);
	}

}
