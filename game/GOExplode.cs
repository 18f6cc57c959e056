using UnityEngine;

/// <summary>
/// Removes this object when it receives an Explode message.
/// </summary>
public class GOExplode : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// Has no callers here; it is reached through SendMessage.
    /// </summary>
    void Explode()
    {
        Destroy(gameObject);
    }
}
