/*
 * Tells the FailIfOutOfSafeSpace found by tag that the ship is safe, both when the Ship enters
 * this trigger and on every physics step while it stays inside.
 */
using UnityEngine;

public class SafeSpace : MonoBehaviour
{
    FailIfOutOfSafeSpace FIOOSS;

    // Use this for initialization
    void Start()
    {
        FIOOSS = GameObject.FindWithTag("fail_safe_space").GetComponent<FailIfOutOfSafeSpace>();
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
