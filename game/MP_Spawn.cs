/*
 * Moves a ship onto this spawn point and turns it; the server calls SpawnShip on the spawn that
 * MP_Level hands out for each player.
 */
using UnityEngine;

public class MP_Spawn : MonoBehaviour 
{
	public enum LookTarget {TO_CENTER, AWAY_CENTER, CUSTOM};
	public LookTarget ShipLookTarget;
	public Vector2 CustomTarget = Vector2.zero;

	public void SpawnShip(GameObject ship_GO)
	{
		// Only x and y come from the spawn, and the ship keeps its own z depth.
		ship_GO.transform.position = new Vector3(transform.position.x, transform.position.y, ship_GO.transform.position.z);
		ForceLookTarget(ship_GO.transform);
	}

	void ForceLookTarget(Transform shipTransform)
	{
		// Forward points along +z in every case, and the world-up argument sets where the ship's
		// top points: toward the origin, away from it, or toward CustomTarget.
		switch (ShipLookTarget)
		{
		case LookTarget.TO_CENTER:
			shipTransform.LookAt(shipTransform.position - new Vector3(0,0,-1), new Vector3(0,0,0) - shipTransform.position );//just pushing a few degrees, but will rarely be accurate due to AngularDrag
			break;
		case LookTarget.AWAY_CENTER:
			shipTransform.LookAt(shipTransform.position - new Vector3(0,0,-1), shipTransform.position);
			break;
		case LookTarget.CUSTOM:
			shipTransform.LookAt(shipTransform.position - new Vector3(0,0,-1), new Vector3(CustomTarget.x, CustomTarget.y, 0) - shipTransform.position );
			break;			
		}
	}
}
