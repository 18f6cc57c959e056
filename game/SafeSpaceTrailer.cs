/*
 * Works the same as SafeSpace, but reports to the FailIfOutOfSafeSpaceTrailer component on the
 * same tagged object.
 */
using UnityEngine;

public class SafeSpaceTrailer : MonoBehaviour
{
    FailIfOutOfSafeSpaceTrailer FIOOSS;

    // Use this for initialization
    void Start()
    {
        FIOOSS = GameObject.FindWithTag("fail_safe_space").GetComponent<FailIfOutOfSafeSpaceTrailer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ship")
        {
            FIOOSS.ShipIsSafe();
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Ship")
        {
            FIOOSS.ShipIsSafe();
        }
    }
}
