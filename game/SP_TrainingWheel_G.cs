/*
 * Turns a sprite so that its up axis points opposite a gravity vector supplied through
 * UpdateGravPull, but only when the training-wheels option is on. The sprite is hidden while the
 * pull is weak.
 */
using UnityEngine;

public class SP_TrainingWheel_G : MonoBehaviour
{

    private Vector3 GravPull_V3;
    private Transform my_T;
    private SpriteRenderer my_SR;

    // Use this for initialization
    void Start()
    {
        GravPull_V3 = Vector3.zero;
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
        LookAtGravPull();
    }

    private void LookAtGravPull()
    {
        // LookRotation faces −Z, and the negated pull becomes the sprite's up axis.
        my_T.rotation = Quaternion.LookRotation(Vector3.forward*-1, -new Vector3( GravPull_V3.x, GravPull_V3.y, 0)); 
        
        // The pull starts at zero, so the sprite stays hidden until a pull of at least 0.1
        // arrives.
        if(GravPull_V3.magnitude < 0.1)
        {
            my_SR.enabled = false;
        }
        else
        {
            my_SR.enabled = true;
        }
    
    }

    public void UpdateGravPull(Vector3 new_GP)
    {
        GravPull_V3 = new_GP;
    }

}
