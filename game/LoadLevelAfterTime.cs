using UnityEngine;

/// <summary>
/// Loads LevelToLoad once TimeToWait seconds have passed, or straight away on any key.
/// </summary>
public class LoadLevelAfterTime : MonoBehaviour {

	public string LevelToLoad = "Main_Menu";
	public float TimeToWait = 5.0f;
    private float time = 0.0f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(time > TimeToWait || Input.anyKeyDown)
		{
			Application.LoadLevel( LevelToLoad );
		}
		else{
			// Counts scaled time, so a timeScale of 0 would stop the wait.
			time += Time.deltaTime;
		}
	}
}
