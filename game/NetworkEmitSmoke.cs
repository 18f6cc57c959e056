/*
 * Plays a ship's local exhaust effects: engine smoke with engine sound, gravity-drive smoke, and a
 * boost indicator sprite shown while the NetworkRocket reports boosting. While either emission is
 * on, one shared timer spawns a puff of each enabled kind every emitPeriod. Puffs use plain
 * Instantiate, so they exist only on this machine.
 */
using UnityEngine;
using System;
[System.Serializable]
public class NetworkEmitSmoke : MonoBehaviour {

    bool emitEnabled = false;
    bool emitGravSmokeEnabled = false;
    float emitTimer;
    float emitPeriod = 0.1f;
    public float smokeSpeed = 2;
    public Vector3 smokeOffset = new Vector3(0,0,1);
    public AudioClip SoundEngineOn;
    public AudioClip SoundEngineBoostOn;
    GameObject BoostInd_GO;
    GameObject LastSmoke;
    Rigidbody2D LastSmoke_RB;

    GameObject my_GO;
    Transform my_T;
    Rigidbody2D my_RB;
    NetworkRocket my_R;
    AudioSource my_AS;

    public virtual void Start() {
        my_GO = gameObject;
        my_T = transform;
        my_RB = my_GO.GetComponent<Rigidbody2D>();
        my_R = my_GO.GetComponent<NetworkRocket>();
        my_AS = my_GO.GetComponent<AudioSource>();
        emitEnabled = false;
        emitGravSmokeEnabled = false;
    }//end Start

    public virtual void Update() {

        if (my_R != null) {
            // Checking BoostInd_GO keeps only one indicator alive and avoids re-creating it each
            // frame.
            if (my_R.IsBoosting() && BoostInd_GO == null) {
                BoostInd_GO = Instantiate(Resources.Load("Sprites/Boost_Ind"), Vector3.zero, Quaternion.identity) as GameObject;

                // Parenting with zero local position and identity rotation makes the indicator
                // follow the ship exactly.
                BoostInd_GO.transform.parent = my_T;
                BoostInd_GO.transform.localPosition = Vector3.zero;
                BoostInd_GO.transform.localRotation = Quaternion.identity;
                BoostInd_GO.transform.localScale = Vector3.one;
            }
            else if (!my_R.IsBoosting() && BoostInd_GO != null)
                Destroy(BoostInd_GO);
        }

        if (emitEnabled || emitGravSmokeEnabled) {
            emitTimer += Time.deltaTime;

            if (emitEnabled) {
                if (my_R.IsBoosting()) {
                    // Comparing clips first means Play restarts only when boost state changes, not
                    // every frame.
                    if (my_AS.clip != SoundEngineBoostOn) {
                        my_AS.clip = SoundEngineBoostOn;
                        my_AS.Play();
                    }
                }
                else {
                    if (my_AS.clip != SoundEngineOn) {
                        my_AS.clip = SoundEngineOn;
                        my_AS.Play();
                    }
                }
            }

            // Both smoke kinds share this timer, so with both on they spawn together every 0.1
            // seconds.
            if (emitTimer >= emitPeriod) {
                emitTimer = 0;
                if (emitEnabled)
                    EmitSmoke();

                if (emitGravSmokeEnabled)
                    EmitGravDriveSmoke();
            }

        }
    }//end Update

    public virtual void EmitSmoke() {
        float speed = 1;
        if (my_R.IsBoosting()) {
            speed *= 2;
        }

        LastSmoke = Instantiate(Resources.Load("Prefabs/General/Smoke"), my_T.position + smokeOffset, my_T.rotation) as GameObject;
        LastSmoke_RB = LastSmoke.GetComponent<Rigidbody2D>();

        // Smoke drifts backward relative to the ship: with smokeSpeed 2 it moves 2 units per
        // second slower along up, or 4 while boosting.
        LastSmoke_RB.velocity = my_RB.velocity - (Vector2)(my_T.up * smokeSpeed * speed);

    }//end Smoke

    public virtual void EmitGravDriveSmoke() {
        LastSmoke = Instantiate(Resources.Load("Prefabs/General/GravSmoke"), my_T.position + smokeOffset, my_T.rotation) as GameObject;
    }

    public virtual void EnableEmit() {
        emitEnabled = true;
        EmitSmoke();
        // Emits at once, then resets so the next puff comes a full period later.
        emitTimer = 0;
        my_AS.clip = SoundEngineOn;
        my_AS.Play();
    }

    public virtual void DisableEmit() {
        emitEnabled = false;
        // Grav-drive emission leaves audio alone, so engine sound stops only here.
        my_AS.Stop();
    }

    public virtual void EnableGravEmit() {
        emitGravSmokeEnabled = true;
    }

    public virtual void DisableGravEmit() {
        emitGravSmokeEnabled = false;
    }
}
