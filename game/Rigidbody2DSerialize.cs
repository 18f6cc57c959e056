/*
 * Syncs a 2D rigidbody over a NetworkView: the sending side writes position, rotation, velocity
 * and angular velocity, and receivers overwrite their body with them.
 */
using UnityEngine;

public class Rigidbody2DSerialize : MonoBehaviour 
{
	Rigidbody2D my_RB;

	void Start () 
	{
		my_RB = gameObject.GetComponent<Rigidbody2D>();
	}
	
	void Update () 
	{
	
	}

	void OnSerializeNetworkView (BitStream stream, NetworkMessageInfo info)
	{
		Vector3 rb_pos = Vector3.zero;
		float rb_rot = 0;

		Vector3 rb_v = Vector3.zero;
		float rb_av = 0;

		// Write and read order must match; the Vector3 locals carry Vector2 values with z of zero.
		if (stream.isWriting)
		{
			rb_pos = my_RB.position;
			rb_rot = my_RB.rotation;
			rb_v = my_RB.velocity;
			rb_av = my_RB.angularVelocity;
			stream.Serialize(ref rb_pos);
			stream.Serialize(ref rb_rot);
			stream.Serialize(ref rb_v);
			stream.Serialize(ref rb_av);
		}
		if (stream.isReading)
		{
			stream.Serialize(ref rb_pos);
			stream.Serialize(ref rb_rot);
			stream.Serialize(ref rb_v);
			stream.Serialize(ref rb_av);

			// Received values replace the local state directly, with no smoothing between updates.
			my_RB.position = rb_pos;
			my_RB.rotation = rb_rot;
			my_RB.velocity = rb_v;
			my_RB.angularVelocity = rb_av;
		}
	}
}
