using UnityEngine;

public class StateSync_Bullet : MonoBehaviour {

	//Private
	private Rigidbody2D 	my_RB;
	private	Transform	my_T;

	void Awake () {
		my_RB		= this.gameObject.GetComponent<Rigidbody2D>();
		my_T		= this.transform;
	}
	
	void Update () {
	}


	//Same as the rigidbody sync, plus the bullet's scale
	void OnSerializeNetworkView (BitStream stream, NetworkMessageInfo info) {

		// Zero defaults are only placeholders; when writing they are replaced, and when reading
		// Serialize fills them.
		Vector3 position	= Vector3.zero;
		float	rotation	= 0.0f;
		Vector3	velocity	= Vector3.zero;
		float	angular_v	= 0.0f;
		Vector3	scale		= Vector3.zero;
		
		//Pos, angle, velocity, angular velocity and scale are synced online
		//There's also a velocity decay function in Rocket.cs that fades out the velocity as the round progresses
		if (stream.isWriting) {
			// Read and write share one method, so the Serialize calls below must stay in the same
			// order on both ends.
			position	= my_RB.position;
			rotation	= my_RB.rotation;
			velocity	= my_RB.velocity;
			angular_v	= my_RB.angularVelocity;
			// Scale is sent as well because bullets differ in size.
			scale		= my_T.localScale;
		}
		
		//System.Reflection tells me this is faster than just a stream.Serialize(ref x, ref y, ref z)
		stream.Serialize (ref position);
		stream.Serialize (ref rotation);
		stream.Serialize (ref velocity);
		stream.Serialize (ref angular_v);
		stream.Serialize (ref scale);
		
		if (stream.isReading) {
			// Received state overwrites the local physics outright, with no smoothing.
			my_RB.position		= position;
			my_RB.rotation		= rotation;
			my_RB.velocity		= velocity;
			my_RB.angularVelocity	= angular_v;
			my_T.localScale		= scale;
		}
		
	}
}
