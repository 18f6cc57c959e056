/*
 * Aims a turret at the Ship-tagged object and switches its EmitBullet on or off. While
 * Time.timeScale is non-zero, each Update rotates the turret toward the ship only when a 2D
 * raycast sees it, then ChooseFire enables emission in static mode or when the ship is visible,
 * and disables it otherwise. Outside static mode this runs the visibility raycast twice per frame.
 */
using UnityEngine;

public class TurretArm : MonoBehaviour {
    Transform my_T;

    EmitBullet my_EB;

    public bool StaticFireMode;

    Transform PlayerShip_T;

    bool shootingEnabled;

	// Use this for initialization
	void Start () {
        my_T = transform;
        my_EB = gameObject.GetComponent<EmitBullet>();

        PlayerShip_T = GameObject.FindWithTag("Ship").transform;
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale != 0)
        {
            if (!StaticFireMode)
            {
                if (CanSeePlayer())
                {
                    LookAtPlayer();
                }
            }

            ChooseFire();
        }
	}

    void LookAtPlayer()
    {
        // With forward set to -Z, the turret's local up axis points at the ship in the XY plane.
        // Both positions have z set to 0, so depth differences don't tilt the turret.
        my_T.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1), 
            new Vector3(PlayerShip_T.position.x, PlayerShip_T.position.y, 0) - new Vector3(my_T.position.x, my_T.position.y, 0));
    }

    bool CanSeePlayer()
    {
        // Unity's == null also reports a destroyed ship as null, so the turret stops seeing it
        // once it is gone.
        if (PlayerShip_T != null)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector3(PlayerShip_T.position.x, PlayerShip_T.position.y, 0) - new Vector3(my_T.position.x, my_T.position.y, 0));
            // The ship counts as visible only if it is the first collider the ray hits; anything
            // in between blocks the line of sight.
            if (hit.transform != null && hit.transform.tag == "Ship")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    void ChooseFire()
    {
        if (StaticFireMode || CanSeePlayer())
        {
            if (!my_EB.IsEmitEnabled())
            {
                my_EB.Enable();
            }
        }
        else
        {
            if (my_EB.IsEmitEnabled())
            {
                my_EB.Disable();
            }
        }
    }
}
