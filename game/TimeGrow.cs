using System;
using UnityEngine;

[Serializable]
public class TimeGrow : MonoBehaviour
{
	// these are all for simple increase in bullet size as time passes

	private Transform my_T;
	public float growFactor = 5.0f; // how much size will be scaled to after growTime
	public float growTime = 0.25f; // how long size will increase before reaching max
	private float timer;
	private Vector3 origScale; // stores scale on Start to check for size cap

	// Use this for initialization
	public virtual void Start ()
	{
		my_T = transform;
		timer = 0;
		origScale = my_T.localScale;
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
		if (timer < growTime) {
			timer += Time.deltaTime;
			my_T.localScale = Vector3.Lerp(origScale, origScale*growFactor, timer/growTime);
		}
	}

	public virtual void SetNewOrigScale(Vector3 newScale) {
		origScale = newScale;
	}
}
