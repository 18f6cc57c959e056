/*
 * Passes this object's UI Toggle state to Options.SetVsync when ChangeVsync is called. Both
 * references are looked up in Start and looked up again if still null, so the handler also works
 * when it fires before Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetVsync : MonoBehaviour {

    Options opts;
    Toggle my_To;
	// Use this for initialization
	void Start () {
        opts = GameObject.FindWithTag("Options").GetComponent<Options>();
        my_To = GetComponent<Toggle>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeVsync()
    {
        if (opts == null)
        {
            opts = GameObject.FindWithTag("Options").GetComponent<Options>();
        }

        if (my_To == null)
        {
            my_To = GetComponent<Toggle>();
        }

        opts.SetVsync(my_To.isOn);
    }
}
