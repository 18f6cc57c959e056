using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Placeholder component with no behaviour yet; it only has the empty Unity lifecycle methods.
/// </summary>
public class AddVolumeListenerToSlider : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
