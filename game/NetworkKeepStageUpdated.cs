using UnityEngine;
using UnityEngine.UI;

public class NetworkKeepStageUpdated : MonoBehaviour {
	
	LevelLoader LL;
	public Text LevelText;

	// Use this for initialization
	void Start () 
	{
		LL = GameObject.FindWithTag("Networking").GetComponent<LevelLoader>();
		LevelText.text = LL.GetLevelName ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Polled every frame so the label follows any level change made through LevelLoader.
		LevelText.text = LL.GetLevelName();
	}
}
