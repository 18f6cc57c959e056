using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class NetworkGravity : MonoBehaviour {

    public float sgConstant = 100;
    public float pgConstant = 100;
    public float dConstant = 0.1f;

    private NetworkRocket[] Ships;
    private Rigidbody2D[] Planets;
    private Rigidbody2D[] Projectiles;

    /// <summary>
    /// Two-stage flag: [0] is set by a new bullet, [1] asks for one more rebuild on the next frame,
    /// so a projectile registered a frame late is still picked up.
    /// </summary>
    bool[] needProjectileUpdate;

    public virtual void Start () {

        needProjectileUpdate = new bool[2];
        needProjectileUpdate[0] = false;
        needProjectileUpdate[1] = false;
        
        UpdateAll();

	}

    //==========================================

    public virtual void Update () {

        var distance = new Vector3();
        var grav = new Vector3();

        if (needProjectileUpdate[0] || needProjectileUpdate[1])
            UpdateProjectileList();

        // After the rebuild for [0], arm [1] so the list is rebuilt again next Update.
        if (needProjectileUpdate[0]) {
            needProjectileUpdate[0] = false;
            needProjectileUpdate[1] = true;
        }

        foreach (var ship in Ships) {
            // Ships with the gravity drive on skip planet pull entirely.
            if (ship.GetGravDriveOn() == false) {
                // The null check comes after GetGravDriveOn has already been called on the ship.
                if (ship != null) {
                    //end one ship
                    foreach (var planet in Planets) {
                        //gravity from this gameobject to the planet
                        distance = planet.transform.position - ship.transform.position;
                        //force = direction (normalized) x timeDelta x gravConstant x objectMass x targetMass / distance^2 
                        //				-- the x factor is what we are solving for
                        grav = distance.normalized * (Time.deltaTime * sgConstant * ship.GetRB().mass * planet.mass / (Mathf.Pow(dConstant * distance.magnitude, 2)));
                        ship.GetRB().AddForce(grav);
                    }//end per planet
                }

            }//end all planets
        }//end all ships

        foreach (var projectile in Projectiles) {
            //end one projectile
            foreach (var planet in Planets) {
                //gravity from this gameobject to the planet
                distance = planet.transform.position - projectile.transform.position;
                // Projectiles use pgConstant, so their pull can be tuned apart from ships'.
                grav = distance.normalized * (Time.deltaTime * pgConstant * projectile.mass * planet.mass / (Mathf.Pow(dConstant * distance.magnitude, 2)));
                projectile.AddForce(grav);
            }//end per planet
        }//end all projectiles

    }//end Update

    //=======================================

    public virtual void UpdateAll () {
        UpdateShipList();
        UpdatePlanetList();
        UpdateProjectileList();
    }
	 
    public virtual void UpdateShipList () {
        NetworkRocket temp = null;
        UnityScript.Lang.Array tempArray = new UnityScript.Lang.Array();
        foreach (var ship in GameObject.FindGameObjectsWithTag("Ship")) {
            temp = ship.GetComponent<NetworkRocket>();
            if (temp != null)
                tempArray.Push(temp);
        }//end for each object in the scene
        // Lists are snapshots taken by tag; objects added later are seen only after the matching
        // Update*List call, and only those carrying the required component are kept.
        Ships = tempArray.ToBuiltin(typeof(NetworkRocket)) as NetworkRocket[];
    }

    public virtual void UpdatePlanetList () {
        Rigidbody2D temp = null;
        UnityScript.Lang.Array tempArray = new UnityScript.Lang.Array();
        foreach (var planet in GameObject.FindGameObjectsWithTag("Planet")) {
            temp = planet.GetComponent<Rigidbody2D>();
            if (temp != null)
                tempArray.Push(temp);
        }//end for each object in the scene
        Planets = tempArray.ToBuiltin(typeof(Rigidbody2D)) as Rigidbody2D[];
    }

    public virtual void UpdateProjectileList () {
        Rigidbody2D temp = null;
        UnityScript.Lang.Array tempArray = new UnityScript.Lang.Array();
        foreach (var projectile in GameObject.FindGameObjectsWithTag("Projectile")) {
            temp = projectile.GetComponent<Rigidbody2D>();
            if (temp != null)
                tempArray.Push(temp);
        }//end for each object in the scene
        Projectiles = tempArray.ToBuiltin(typeof(Rigidbody2D)) as Rigidbody2D[];

        // Clears only the second-stage flag; [0] is cleared in Update.
        needProjectileUpdate[1] = false;
    }

    public virtual void NeedUpdateProjectileList () {
        needProjectileUpdate[0] = true;
    }
}
