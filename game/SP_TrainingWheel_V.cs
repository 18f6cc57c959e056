/*
 * Points a sprite's up axis opposite the parent Rigidbody2D's velocity each frame when the
 * training-wheels option is on. The sprite is hidden below speed 0.1.
 */
using UnityEngine;

public class SP_TrainingWheel_V : MonoBehaviour
{

    private Vector2 Vel_V2;
    private Transform my_T;
    private Rigidbody2D my_RB;
    private SpriteRenderer my_SR;

    // Use this for initialization
    void Start()
    {
        Vel_V2 = Vector2.zero;
        // A Rigidbody2D must sit on the parent object, or Update fails when it reads the velocity.
        my_RB = transform.parent.GetComponent<Rigidbody2D>();
        my_T = transform;
        my_SR = gameObject.GetComponent<SpriteRenderer>();

        // IF TRAINING WHEELS NOT ON - DISABLE THIS SCRIPT!
        if(!GameObject.FindWithTag("Options").GetComponent<Options>().GetSPTrainingWheels())
        {
            my_SR.enabled = false;
            enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vel_V2 = my_RB.velocity;
        LookAtVel();
    }

    private void LookAtVel()
    {
        // The negated velocity becomes the sprite's up axis while it faces −Z.
        my_T.rotation = Quaternion.LookRotation(Vector3.forward*-1, -new Vector3(Vel_V2.x, Vel_V2.y, 0));

        if(Vel_V2.magnitude < 0.1)
        {
            my_SR.enabled = false;
        }
        else
        {
            my_SR.enabled = true;
        }
    
    }

}
