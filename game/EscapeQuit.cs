using System;
using UnityEngine;

[Serializable]
public class EscapeQuit : MonoBehaviour
{
	public GameObject GOToDestroy1;
	public GameObject GOToDestroy2;

	// Use this for initialization
	public virtual void Start ()
	{
	
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (GOToDestroy1 != null) // if we are in networked level some persistent empty objects need to be removed and sent to main menu
				Destroy(GOToDestroy1);
			if (GOToDestroy2 != null) // if we are in networked level some persistent empty objects need to be removed and sent to main menu
				Destroy(GOToDestroy2);
			Application.LoadLevel("main_menu");
		}
	
	}
}
