/*
 * Lets the lobby UI step the shared level choice. Each press sends SetLevelInc or SetLevelDec to
 * all peers with buffering, so players who join later replay it, and then shows the LevelLoader's
 * level name.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkLevelSelect : MonoBehaviour {
	private LevelLoader LL;
    public Text LevelText;
	
	// Use this for initialization
	void Start () {
	    LL = GameObject.FindWithTag("Networking").GetComponent<LevelLoader>();
	    LevelText.text = LL.GetLevelName();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void IncLevel()
    {
        // Looks up the LevelLoader again if a button is pressed before Start has found it.
        if (LL == null) {
            LL = GameObject.FindWithTag("Networking").GetComponent<LevelLoader>();
        }
        LL.networkView.RPC("SetLevelInc", RPCMode.AllBuffered);
        LevelText.text = LL.GetLevelName();
    }
    public void DecLevel()
    {
        if (LL == null) {
            LL = GameObject.FindWithTag("Networking").GetComponent<LevelLoader>();
        }
        LL.networkView.RPC("SetLevelDec", RPCMode.AllBuffered);
        LevelText.text = LL.GetLevelName();
    }
}
