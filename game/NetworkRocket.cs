/*
 * Drives one networked player ship. The owning peer reads input and sends thrust, boost, rotation
 * and grav-drive requests to the server by RPC, or applies them directly when it is itself the
 * server. The server keeps the boost and grav-drive timers, applies thrust force and relays
 * accepted changes to the other peers with RPCMode.Others. OnSerializeNetworkView copies
 * Rigidbody2D position, rotation and velocities from the writing peer to the readers. Ship stats
 * come from the sibling Ship component through BecomeShipByIndex. Explode, on the server, spawns
 * gibs, marks every peer exploded and removes the ship five seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkRocket : MonoBehaviour
{
	/// <summary>
	/// Base thrust per second. Update adds 10 per accel point, so with accel 4 the factor is 390
	/// before boost and delta time are applied.
	/// </summary>
	public float thrustFactor = 350f;
	/// <summary>
	/// Multiplies thrust while boosting, so 390 becomes 585.
	/// </summary>
	public float boostMult = 1.5f;
	private int ship_attr_boost = 1; // affects max boost length
	private int ship_attr_accel = 1; // affects thrust amount
	private int ship_attr_bsize = 1; // affects bullet size
	private int ship_attr_bspeed = 1; // affects bullet speed
	private int ship_attr_gravdr = 1; // affects max gravdrive length
	private string ship_attr_gib_path = "Prefabs/Networked/N_Gibs_Classic"; 
	/// <summary>
	/// Extra seconds of boost per boost point. Max boost is boost_limit_base + this *
	/// ship_attr_boost, for example 1.0 + 0.2 * 4 = 1.8 s.
	/// </summary>
	private float ship_attr_boost_inc = 0.2f;
	/// <summary>
	/// Extra seconds of grav drive per point, for example 1.0 + 0.5 * 2 = 2.0 s.
	/// </summary>
	private float ship_attr_gravdr_inc = 0.5f;
	/// <summary>
	/// Seconds of boost used. The server fills it while boosting and drains it at the same rate
	/// otherwise, clamped to [0, max].
	/// </summary>
	private float boost_timer;
	private float boost_limit_base = 1.0f; //base boost max time, scales up with ship_attr_boost
	/// <summary>
	/// Grav-drive counterpart of boost_timer, kept in [0, max] the same way.
	/// </summary>
	private float gravdr_timer;
	private float gravdr_limit_base = 1.0f; // base gravdrive max time, scales up with ship_attr_gravdr
	/// <summary>
	/// Multiplies thrust while grav drive is on. At 1.0 thrust is unchanged.
	/// </summary>
	private float GravDriveThrustFactor = 1.0f;

	private Vector3 thrustVec3;
	private bool GravDriveOn;
	private bool boosting;
	private GameObject my_GO;
	private Transform my_T;
	private Rigidbody2D my_RB;
	private NetworkEmitSmoke my_ES;
	private NetworkEmitBullet my_EB;
	private AudioSource my_AS;
	private Ship my_Ship;
	private SpriteRenderer my_SR;
	/// <summary>
	/// Set by SetPlayer and compared in IsMyPlayer.
	/// </summary>
	private NetworkPlayer player;
	/// <summary>
	/// Becomes true only through the ClaimAsMyShip RPC. Every input check in Update requires it, so
	/// only the owning peer's keys steer this ship.
	/// </summary>
	private bool client_isMine;
	/// <summary>
	/// Last angular velocity received through Rotate or SetRotation. Non-owning peers reapply it on
	/// frames with no rotation input.
	/// </summary>
	private float N_angVel;
	/// <summary>
	/// Set by ToggleThrust. Update adds force only on the server while it is true.
	/// </summary>
	private bool N_Thrust;

	/// <summary>
	/// Set by Explode or SetExploded. It halts Update and stops Explode from spawning gibs twice.
	/// </summary>
	private bool exploded;

	public AudioClip SoundGravDOn;  // Invoked on turning on GravDrive
	public AudioClip SoundGravDOff;  // Invoked on turning off GravDrive
	public AudioClip SoundCollide;  // Invoked on collision
	public AudioClip SoundHit;  // Invoked when hit by bullet
	public AudioClip SoundExplode; // Invoked on explosion (player death)

	// Use this for initialization
	public virtual void  Awake ()
	{
		// Caches the sibling components that all later methods use without checking for null.
		my_GO = gameObject;
		my_T = transform;
		my_RB = my_GO.GetComponent<Rigidbody2D>();
		my_ES = my_GO.GetComponent<NetworkEmitSmoke>();
		my_EB = my_GO.GetComponent<NetworkEmitBullet>();
		my_AS = my_GO.GetComponent<AudioSource>();
		my_Ship = my_GO.GetComponent<Ship>();
		my_SR = my_GO.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Skips all input and physics whenever time scale differs from 1 or the ship has exploded.
		if (Time.timeScale == 1 && !exploded) { //so we don't move when paused
			// The else belongs to the inner if, so both filling and draining run only on the
			// server. For example, with a 1.8 s max, holding boost for 1.8 s fills the timer;
			// boosting is then cleared and ToggleBoostOff goes to all peers.
			if (Network.isServer)
			if (boosting) {
				if (boost_timer < boost_limit_base + ship_attr_boost_inc * ship_attr_boost) {
					boost_timer += Time.deltaTime;
				}
				if (boost_timer >= boost_limit_base + ship_attr_boost_inc * ship_attr_boost) {
					// Clamps to the max so the last frame's overshoot does not lengthen the drain
					// back to zero.
					boost_timer  = boost_limit_base + ship_attr_boost_inc * ship_attr_boost;
					boosting = false;
					networkView.RPC("ToggleBoostOff", RPCMode.All);
				}
			} else { // not boosting
				// Drains at real time, so a full 1.8 s timer takes 1.8 s to reach 0. The next
				// check stops it going negative.
				if (boost_timer > 0) {
					boost_timer -= Time.deltaTime;
				}
				if (boost_timer < 0) {
					boost_timer = 0;
				}
			}
			
			// Same scheme for the grav drive. At the limit GravDriveTurnOff runs on the server,
			// which also sends ToggleGravDriveOff to the others.
			if (Network.isServer)
			if (GravDriveOn) {
				if (gravdr_timer < gravdr_limit_base + ship_attr_gravdr_inc * ship_attr_gravdr) {
					gravdr_timer += Time.deltaTime;
				}
				if (gravdr_timer >= gravdr_limit_base + ship_attr_gravdr_inc * ship_attr_gravdr) {
					gravdr_timer  = gravdr_limit_base + ship_attr_gravdr_inc * ship_attr_gravdr;
					GravDriveTurnOff();
				}
			} else { // not on gdrive
				if (gravdr_timer > 0) {
					gravdr_timer -= Time.deltaTime;
				}
				if (gravdr_timer < 0) {
					gravdr_timer = 0;
				}
			}

			// On the owner, a host calls the handler directly; a client asks the server, which
			// decides and relays.
			if (client_isMine && Input.GetButtonDown("Boost1")) {
					if (Network.isServer)
						ToggleBoostOn();
					else
						networkView.RPC("ToggleBoostOn", RPCMode.Server);
			}
			if (client_isMine && Input.GetButtonUp("Boost1")) {
					if (Network.isServer)
						ToggleBoostOff();
					else
						networkView.RPC("ToggleBoostOff", RPCMode.Server);
			}
			if (Network.isServer) {
				if (N_Thrust) {
					// Force per frame is up * (thrustFactor + 10 * accel) * deltaTime. For
					// example, accel 4 at 0.02 s gives 7.8, or 11.7 while boosting.
					thrustVec3 = my_T.up * ((thrustFactor + 10 * ship_attr_accel) * Time.deltaTime);
					if (boosting) {
						thrustVec3 *= boostMult;
					}
					if (GravDriveOn) {
						thrustVec3 *= GravDriveThrustFactor;
					}
					my_RB.AddForce(new Vector2(thrustVec3.x, thrustVec3.y));
				}
			}
			if (client_isMine && Input.GetButtonDown("Thrust1")) { 
				if (Network.isServer)
					ToggleThrust(true);
				else
					networkView.RPC("ToggleThrust", RPCMode.Server, true);
			} else if (client_isMine && Input.GetButtonUp("Thrust1")) {
				if (Network.isServer)
					ToggleThrust(false);
				else 
					networkView.RPC("ToggleThrust", RPCMode.Server, false);
			}

			// The owner starts and stops its own smoke at the key press, since ToggleThrust skips
			// the owning client.
			if (client_isMine && Input.GetButtonDown("Thrust1"))
				my_ES.EnableEmit();
			if (client_isMine && Input.GetButtonUp("Thrust1"))
				my_ES.DisableEmit();

			// The owner sets its spin locally at once (left +180 degrees per second, right -180)
			// and also sends it to the server, which relays Rotate to the others.
			if (client_isMine && Input.GetButton("RotLeft1")) {
					my_RB.angularVelocity = 180;
					if (Network.isServer) {
						Rotate(180);
					} else {
						networkView.RPC("Rotate", RPCMode.Server, 180f);
					}	
			} else if (client_isMine && Input.GetButton("RotRight1")) {
					my_RB.angularVelocity = -180;
					if (Network.isServer) {
						Rotate(-180);
					} else {
						networkView.RPC("Rotate", RPCMode.Server, -180f);
					}	
			} else {
				// With no rotation key held, the owner stops spinning and sends its current angle
				// every frame, so every peer snaps to the same rotation.
				if (client_isMine) {
					my_RB.angularVelocity = 0;
					if (Network.isServer) {
						SetRotation(my_RB.rotation);
					} else {
						networkView.RPC("SetRotation", RPCMode.Server, my_RB.rotation);
					}
				} else {
					// Non-owners keep the last relayed spin rate.
					if (N_angVel != 0)
						my_RB.angularVelocity = N_angVel;
				}
			}
			
			// Firing is handed to the local NetworkEmitBullet, with no RPC sent from here.
			if (client_isMine && Input.GetButtonDown("Fire1")) {
				my_EB.Enable();
			}
			if (client_isMine && Input.GetButtonUp("Fire1"))
				my_EB.Disable();

			// Chooses on or off from the local GravDriveOn. The server applies the 80% recharge
			// check in ToggleGravDriveOn.
			if (client_isMine && Input.GetButtonDown("GravDriveToggle1")) {
				if (!GravDriveOn) {
					if (Network.isServer) {
						ToggleGravDriveOn();
					} else {
						networkView.RPC("ToggleGravDriveOn", RPCMode.Server);
					}
				} else {
					if (Network.isServer) {
						ToggleGravDriveOff();
					} else {
						networkView.RPC("ToggleGravDriveOff", RPCMode.Server);
					}
				}
			}
		}
	}

	public virtual void OnCollisionEnter2D(Collision2D coll) {
		my_AS.PlayOneShot(SoundCollide);
	}

	// ----------------
	// EXTERNAL CALLS
	// ----------------

	public virtual bool GetGravDriveOn() {
		return GravDriveOn;
	}
	// used by gravity to determine whether to affect gravity or not
	
	public virtual Rigidbody2D GetRB() {
		return my_RB;
	}

	public virtual bool IsBoosting() {
		return boosting;
	}

    /// <summary>
    /// Unity calls this for the observed network view. Writing and reading share one Serialize
    /// sequence, so the four fields must keep the same order on both sides.
    /// </summary>
    public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        Vector3 pos = Vector3.zero;
        float ang = 0;
        Vector3 vel = Vector3.zero;
        float a_vel = 0;
		
        // When writing, the current physics state is sent. When reading, the zero defaults are
        // overwritten by the received values.
        if (stream.isWriting)
        {
            // send these variables from instance to remote
            pos = my_RB.position;
            ang = my_RB.rotation;
            vel = my_RB.velocity;
            a_vel = my_RB.angularVelocity;
        }
        // receives these variables into local instance values
        stream.Serialize(ref pos);
        stream.Serialize(ref ang);
        stream.Serialize(ref vel);
        stream.Serialize(ref a_vel);

        // Received state replaces the local body's state outright, with no smoothing.
        if (stream.isReading)
        {
            my_RB.position = pos;
            my_RB.rotation = ang;
            my_RB.velocity = vel;
            my_RB.angularVelocity = a_vel;
        }
    }

    // IF THIS ARRIVES AT ALL, THEN OWNER IS DEFINITELY MY CLIENT!
	public virtual void SetPlayer(NetworkPlayer np) {
		player = np;
	}

	public virtual bool IsMyPlayer(NetworkPlayer np) {
		return np == player;
	}

	public virtual bool isMine() {
		return client_isMine;
	}

	/// <summary>
	/// Turns the grav drive on locally with its sound and emitter. On the server it also tells the
	/// other peers, whose ToggleGravDriveOn runs this again on the client side.
	/// </summary>
	public virtual void GravDriveTurnOn() {
		GravDriveOn = true;
		my_AS.PlayOneShot(SoundGravDOn);
		my_ES.EnableGravEmit();
		if (Network.isServer) { //call must come from client, so call on server obviously from networkplayer
			networkView.RPC("ToggleGravDriveOn", RPCMode.Others);
		}
	}

	public virtual void GravDriveTurnOff() {
		GravDriveOn = false;
		my_AS.PlayOneShot(SoundGravDOff);
		my_ES.DisableGravEmit();
		if (Network.isServer) { //call must come from client, so call on server obviously from networkplayer
			networkView.RPC("ToggleGravDriveOff", RPCMode.Others);
		}
	}

	/// <summary>
	/// Marks this ship as owned by this peer, which enables input in Update, and recolours the
	/// child label.
	/// </summary>
	[RPC]
	public virtual void ClaimAsMyShip() {
			client_isMine = true;
			my_EB.ClaimAsMyShipEB();
			my_T.GetComponentInChildren<TextMesh>().color = new Color(0.18039216f, 0.49411765f, 0.30588236f);
	}

	[RPC]
	public virtual void SetID(string s) {
			// Sets the child TextMesh label to the given text.
			my_T.GetComponentInChildren<TextMesh>().text = s;		
	}

	[RPC]
	public virtual void ToggleGravDriveOn () {
		// Clients accept without a check because the server already checked. The server turns the
		// drive on only below 80% of max; a 2.0 s max needs a timer under 1.6 s.
		if (Network.isClient) //otherwise playsound gets triggered twice on server
			GravDriveTurnOn();
		if (Network.isServer) {
			if (gravdr_timer < 0.8f*(gravdr_limit_base + ship_attr_gravdr_inc*ship_attr_gravdr)) {
				GravDriveTurnOn();
			}
		}
	}
	
	[RPC]
	public virtual void ToggleGravDriveOff () {
		// Any peer turns the drive off without a check. On the server GravDriveTurnOff also
		// forwards it to the others.
		GravDriveTurnOff();
	}

	[RPC]
	public virtual void Rotate(float ang_v) {
		// Applies on non-owners and on a server that owns the ship. An owning client ignores the
		// relay, because it already set its spin in Update.
		if (!client_isMine || (client_isMine && Network.isServer)) { //just to be safe
			my_RB.angularVelocity = ang_v;
			N_angVel = ang_v;
			if (Network.isServer) {
				networkView.RPC("Rotate", RPCMode.Others, ang_v);
			}
		}
	}

	[RPC]
	public virtual void SetRotation(float rot) {
		// Stops spin and sets the exact angle, then the server relays it to the others.
		if (!client_isMine || (client_isMine && Network.isServer)) { //just to be safe
			my_RB.angularVelocity = 0;
			N_angVel = 0;
			my_RB.rotation = rot;
			if (Network.isServer) { //it should never be possible to go elsewhere from a client, just to be safe
				networkView.RPC("SetRotation", RPCMode.Others, rot);
			}
		}
	}

	[RPC]
	public virtual void ToggleBoostOn () {
		// Clients follow the server. The server needs the timer below 80% of max (with a 1.8 s
		// max, under 1.44 s) before it sets boosting and relays.
		if (Network.isClient)
			boosting = true;
		if (Network.isServer) {
			if (boost_timer < 0.8f*(boost_limit_base + ship_attr_boost_inc*ship_attr_boost)) {
				boosting = true;
				networkView.RPC("ToggleBoostOn", RPCMode.Others);
			}
		}
	}

	[RPC]
	public virtual void ToggleBoostOff () {
		// Any peer may end boosting. The server relays it to the others.
		boosting = false;
		if (Network.isServer) {
				networkView.RPC("ToggleBoostOff", RPCMode.Others);
		}
	}
	
	[RPC]
	public virtual void ToggleThrust (bool on) {
		// N_Thrust adds force only on the server. On other peers this only switches the smoke.
		if (!client_isMine || (client_isMine && Network.isServer)) { //just to be safe
			N_Thrust = on;
			if (on)
				my_ES.EnableEmit();
			else
				my_ES.DisableEmit();
			if (Network.isServer) {
				networkView.RPC("ToggleThrust", RPCMode.Others, on);
			}
		}
	}

	[RPC]
	public virtual void BecomeShip (int val) {
		// Remote entry point that applies a preset by index.
		BecomeShipByIndex(val);
	}

	/// <summary>
	/// Applies a full attribute set. The boost and grav-drive setters reset their timers to 0, the
	/// bullet setters forward to NetworkEmitBullet, and the sprite and collider setters replace
	/// looks and shape.
	/// </summary>
	public virtual void SetSAAll(int boost, int accel, int bsize, int bspeed, int grdrive, string spritepath, Vector2[] colliderpath, string gibs) {
		SetSABoost(boost);
		SetSAAccel(accel);
		SetSABSize(bsize);
		SetSABSpeed(bspeed);
		SetSAGravDr(grdrive);
		SetSprite(spritepath);
		SetCPath(colliderpath);
		SetGibPath(gibs);
	}

	private void SetSABoost(int val) {
		ship_attr_boost = val;
		boost_timer = 0; // cant be more than max at start of game
	}

	private void SetSAAccel(int val) {
		ship_attr_accel = val;
	}

	private void SetSABSize(int val) {
		ship_attr_bsize = val;
		my_EB.SetBSize(val);
	}

	private void SetSABSpeed(int val) {
		ship_attr_bspeed = val;
		my_EB.SetBSpeed(val);
	}

	private void SetSAGravDr(int val) {
		ship_attr_gravdr = val;
		gravdr_timer = 0; // cant be more than max at start of game
	}

	private void SetSprite(string val) {
		// Loads the sprite from Resources by path.
		my_SR.sprite = (Sprite)Resources.Load(val,typeof(Sprite));
	}

	private void SetCPath(Vector2[] val) {
		// Replaces path 0 of the PolygonCollider2D with the given vertices.
		my_GO.GetComponent<PolygonCollider2D>().SetPath(0, val);
	}
	
	private void SetGibPath(string val) {
		ship_attr_gib_path = val;
	}

	private void PullShipAttributes() {
		// Reads each current value from Ship and applies them all through SetSAAll.
		SetSAAll(my_Ship.GetBoost(), my_Ship.GetAccel(), my_Ship.GetBSize(), my_Ship.GetBSpeed(), my_Ship.GetGravDr(), my_Ship.GetSpritePath(), my_Ship.GetCPath(), my_Ship.GetGibsPath());
	}


	/// <summary>
	/// Ship must change first so the pull reads the new values. An index outside 1 to 6 leaves Ship
	/// unchanged and reapplies its current values.
	/// </summary>
	public virtual void BecomeShipByIndex(int val) {
		my_Ship.BecomeShipByIndex(val);
		PullShipAttributes();
	}

	[RPC]
	public virtual void SetExploded() {
		// Peer-side counterpart of Explode. It hides the sprite, disables the collider, stops
		// current audio and plays the explosion; the server's DestroyNow removes the object later.
		exploded = true;
		my_SR.enabled = false;
		gameObject.GetComponent<PolygonCollider2D>().enabled = false;
		my_AS.Stop();
		my_AS.PlayOneShot(SoundExplode);
	}

	public virtual void Explode() {
		GameObject gibs_instance = null;
		// Only the server spawns gibs, and the exploded flag turns later calls into no-ops.
		if (Network.isServer) {
			if (!exploded) {
				gibs_instance = Network.Instantiate (Resources.Load(ship_attr_gib_path), transform.position, transform.rotation, 0) as GameObject;

				// Each gib child takes the ship's velocity, so the debris keeps moving along the
				// ship's path. Every child needs a Rigidbody2D.
				for (int i=0; i<gibs_instance.transform.childCount; i++)
				gibs_instance.transform.GetChild(i).GetComponent<Rigidbody2D>().velocity = my_RB.velocity;
				
				exploded = true;
				networkView.RPC("SetExploded", RPCMode.Others);

				// Waits five seconds before DestroyNow.
				Invoke ("DestroyNow", 5.0f);

				my_AS.Stop();
				my_SR.enabled = false;
				gameObject.GetComponent<PolygonCollider2D>().enabled = false;
				my_AS.PlayOneShot(SoundExplode);
			}
		}
	}
	
	public virtual void DestroyNow() {
		// Network.Destroy removes the ship on all peers.
		Network.Destroy(gameObject);
	}
}
