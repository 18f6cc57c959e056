using UnityEngine;

public class SpinRB2D : MonoBehaviour {
    Rigidbody2D my_RB2D;
    public float angularVelocity;
	// Use this for initialization
	void Start () {
        my_RB2D = gameObject.GetComponent<Rigidbody2D>();
        // Zero angular drag keeps the spin at the set speed instead of slowing down.
        my_RB2D.angularDrag = 0;
        my_RB2D.angularVelocity = angularVelocity;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
