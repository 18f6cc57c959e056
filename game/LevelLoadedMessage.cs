using UnityEngine;

/// <summary>
/// Placed in each network level. On Start it tells every object that the level has loaded.
/// </summary>
public class LevelLoadedMessage : MonoBehaviour {
    
    // Use this for initialization
    void Start()
    {
        // Visits every active object once, so the cost grows with the size of the scene.
        foreach (GameObject o in FindObjectsOfType<GameObject>())
        {
            o.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
