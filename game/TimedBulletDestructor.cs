using UnityEngine;

public class TimedBulletDestructor : MonoBehaviour {
    public bool detachChildren;
    public float timeOut = 1.0f;

    //update gravity
    Gravity Grav;

	// Use this for initialization
	void Start () {
        Grav = GameObject.FindWithTag("Gravity").GetComponent<Gravity>();
        // The bullet removes itself timeOut seconds after it starts.
        Invoke("DestroyNow", timeOut);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void DestroyNow() {
        if (detachChildren)
        {
            // Unparents the children first so they outlive the bullet's destruction.
            transform.DetachChildren();
        }
        // Gravity is told before the destroy so it rebuilds its projectile list.
        Grav.NeedUpdateProjectileList();
        DestroyObject(gameObject);
    }
}
