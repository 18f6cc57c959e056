using UnityEngine;

public class StateSync_Rigidbody2D : MonoBehaviour {

	//Private
	private Rigidbody2D 	my_RB;

	void Awake () {
		my_RB		= this.gameObject.GetComponent<Rigidbody2D>();
	}
	
	void Update () {
	}

	void OnSerializeNetworkView (BitStream stream, NetworkMessageInfo	info) {

		// Zero defaults are placeholders; reading fills them from the stream.
		Vector3 position	= Vector3.zero;
		float	rotation	= 0.0f;
		Vector3	velocity	= Vector3.zero;
		float	angular_v	= 0.0f;

		//Pos, angle, velocity, and angular velocity are the four things we need to sync online
		//There's also a velocity decay function in Rocket.cs that fades out the velocity as the round progresses
		if (stream.isWriting) {
			// Field order must match between writer and reader because one method serves both
			// directions.
			position	= my_RB.position;
			rotation	= my_RB.rotation;
			velocity	= my_RB.velocity;
			angular_v	= my_RB.angularVelocity;
		}

		//System.Reflection tells me this is faster than just a stream.Serialize(ref x, ref y, ref z)
		stream.Serialize (ref position);
		stream.Serialize (ref rotation);
		stream.Serialize (ref velocity);
		stream.Serialize (ref angular_v);

		if (stream.isReading) {
			// Received state replaces local physics directly, so remote bodies jump to each
			// update.
			my_RB.position		= position;
			my_RB.rotation		= rotation;
			my_RB.velocity		= velocity;
			my_RB.angularVelocity	= angular_v;
		}

	}
}
