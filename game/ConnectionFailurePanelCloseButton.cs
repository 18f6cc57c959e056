using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Closes the failure panel. It assumes the panel root is two levels above this button.
/// </summary>
public class ConnectionFailurePanelCloseButton : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
           Destroy(transform.parent.parent.gameObject); 
        });
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
