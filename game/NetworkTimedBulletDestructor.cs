/*
 * Destroys a networked bullet timeOut seconds after Awake, optionally detaching its children
 * first. It then tells the scene's NetworkGravity to refresh its projectile list.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkTimedBulletDestructor : MonoBehaviour
{
	public float timeOut = 1.0f;
	public bool detachChildren;
	private NetworkGravity Grav;

	// Use this for initialization
	public virtual void Start ()
	{
		Grav = GameObject.FindWithTag("Gravity").GetComponent<NetworkGravity>();
	}
	
	public virtual void Awake()
	{
		Invoke("DestroyNow", timeOut);
	}

	public virtual void DestroyNow()
	{
		if (detachChildren)
		{
			transform.DetachChildren();
		}
		if (Grav != null)
			Grav.NeedUpdateProjectileList();
		DestroyObject(gameObject);
	}
}
