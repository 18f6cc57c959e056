using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a connection error message on a panel.
/// </summary>
public class ConnectionFailurePanel : MonoBehaviour {
    public Text ErrorText;
    
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void SetErrorText(string err_t)
    {
        ErrorText.text = err_t;
    }
}
