using UnityEngine;

public class CameraFollowsObject : MonoBehaviour {
	public Transform Ship_T;
	/// <summary>
	/// Cached in Start to avoid the transform lookup every frame.
	/// </summary>
	Transform my_T; //pulled from the GameObject by reference in start

	// Use this for initialization
	void Start () 
	{ my_T = transform; }
	
	// Update is called once per frame
	void Update () 
	{
		// Keeps the camera's own z so its distance to the 2D plane does not change.
		my_T.position = new Vector3(Ship_T.position.x,Ship_T.position.y,my_T.position.z);
	}
}
