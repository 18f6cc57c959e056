/*
 * Fires bullets from the local player's ship once ClaimAsMyShipEB has marked it as owned. While
 * firing is enabled, Update counts time and each emitPeriod either spawns a bullet on the server
 * or asks the server to by RPC, so the server creates every bullet. Each bullet gets a prefab
 * chosen by size, the ship's velocity plus a forward push, and is registered with the gravity
 * component.
 */
using UnityEngine;
using System;
[System.Serializable]
public class NetworkEmitBullet : MonoBehaviour {

    bool emitEnabled = false;
    float emitTimer;
    float emitPeriod = 0.25f;
    public float bulletSpeed = 10;
    public Vector3 bulletOffset = new Vector3(0,1.1f,1);
    public AudioClip SoundFire;
    /// <summary>
    /// Values 1 to 5 pick a matching prefab; anything else, including the unset 0, falls back to
    /// prefab 1.
    /// </summary>
    float bSize_mod;
    float bSpeed_mod;
    /// <summary>
    /// With bulletSpeed 10 and bSpeed_mod 2, bullets leave at 10 + 2 * 0.5 = 11 faster than the
    /// ship.
    /// </summary>
    float bSpeed_inc = 0.5f;

    NetworkGravity Grav;
    bool client_isMine;

    GameObject LastBullet;
    Rigidbody2D LastBullet_RB;

    GameObject my_GO;
    Transform my_T;
    Rigidbody2D my_RB;
    AudioSource my_AS;

    public virtual void Start() {
        my_GO = gameObject;
        my_T = transform;
        my_RB = my_GO.GetComponent<Rigidbody2D>();
        my_AS = my_GO.GetComponent<AudioSource>();
        // Requires an object tagged Gravity carrying NetworkGravity to exist when Start runs.
        Grav = GameObject.FindWithTag("Gravity").GetComponent<NetworkGravity>();
        emitEnabled = false;
    }

    public virtual void Update() {
        
        if (client_isMine) {
            if (emitEnabled)
                emitTimer += Time.deltaTime;

            // The timer grows only while enabled, so after Disable no further timed shots fire.
            if (emitTimer >= emitPeriod) {
                emitTimer = 0;

                // Clients cannot spawn networked bullets themselves, so they forward the request
                // to the server.
                if (Network.isServer)
                    EmitBullet();
                else
                    networkView.RPC("EmitBullet", RPCMode.Server);
            }
        }
    }

    [RPC]
    public virtual void EmitBullet() {
        // A call arriving on a client does nothing; only the server creates bullets.
        if (Network.isServer) {
            // The offset is applied along the ship's own axes; the default puts bullets 1.1 units
            // up and 1 forward.
            if (bSize_mod == 1)
                LastBullet = Network.Instantiate(Resources.Load("Prefabs/Networked/N_Bullet_1"), my_T.position + (my_T.up * bulletOffset.y) + (my_T.right * bulletOffset.x) + (my_T.forward * bulletOffset.z), my_T.rotation, 0) as GameObject;
            else if (bSize_mod == 2)
                LastBullet = Network.Instantiate(Resources.Load("Prefabs/Networked/N_Bullet_2"), my_T.position + (my_T.up * bulletOffset.y) + (my_T.right * bulletOffset.x) + (my_T.forward * bulletOffset.z), my_T.rotation, 0) as GameObject;
            else if (bSize_mod == 3)
                LastBullet = Network.Instantiate(Resources.Load("Prefabs/Networked/N_Bullet_3"), my_T.position + (my_T.up * bulletOffset.y) + (my_T.right * bulletOffset.x) + (my_T.forward * bulletOffset.z), my_T.rotation, 0) as GameObject;
            else if (bSize_mod == 4)
                LastBullet = Network.Instantiate(Resources.Load("Prefabs/Networked/N_Bullet_4"), my_T.position + (my_T.up * bulletOffset.y) + (my_T.right * bulletOffset.x) + (my_T.forward * bulletOffset.z), my_T.rotation, 0) as GameObject;
            else if (bSize_mod == 5)
                LastBullet = Network.Instantiate(Resources.Load("Prefabs/Networked/N_Bullet_5"), my_T.position + (my_T.up * bulletOffset.y) + (my_T.right * bulletOffset.x) + (my_T.forward * bulletOffset.z), my_T.rotation, 0) as GameObject;
            else
                LastBullet = Network.Instantiate(Resources.Load("Prefabs/Networked/N_Bullet_1"), my_T.position + (my_T.up * bulletOffset.y) + (my_T.right * bulletOffset.x) + (my_T.forward * bulletOffset.z), my_T.rotation, 0) as GameObject;
            
            LastBullet_RB = LastBullet.GetComponent<Rigidbody2D>();

            LastBullet_RB.velocity = my_RB.velocity + (Vector2)(my_T.up * (bulletSpeed + bSpeed_mod * bSpeed_inc));

            // Flags NetworkGravity to rescan projectiles on its next two Updates so the new bullet
            // feels planet gravity.
            Grav.NeedUpdateProjectileList();

            my_AS.PlayOneShot(SoundFire);
        }

    }//end Bullet
        
    public virtual void Enable() {
        if (client_isMine) {
            emitEnabled = true;
            if (Network.isServer)
                EmitBullet();
            else
                networkView.RPC("EmitBullet", RPCMode.Server);
            // Reset after the immediate shot so the next one comes a full period later.
            emitTimer = 0;
        }
    }

    public virtual void Disable() {
        if (client_isMine) {
            emitEnabled = false;
        }
    }

    public virtual void ClaimAsMyShipEB() {
        client_isMine = true;
    }

    public virtual void SetBSize(float val) { bSize_mod = val; }
    public virtual void SetBSpeed(float val) { bSpeed_mod = val; }
}
