/*
 * Holds the stats, sprite path, name, collider outline and gib prefab path of one ship design;
 * NetworkRocket.PullShipAttributes reads them through the getters. BecomeShipByIndex maps 1 to 6
 * onto six presets. Any other index keeps the current values, which start as zero stats, the
 * classic sprite and gib paths and no collider points.
 */
using System;
using UnityEngine;

[Serializable]
public class Ship : MonoBehaviour
{
	/// <summary>
	/// The presets set each stat between 1 and 5. Before any preset runs they are 0.
	/// </summary>
	private int boost = 0; // affects max boost length
	private int accel = 0; // affects thrust amount
	private int bsize = 0; // affects bullet size
	private int bspeed = 0; // affects bullet speed
	private int gravdr = 0; // affects max gravdrive length

	private string spritePath = "Sprites/classic";

	private string shipname = "Default Ship";

	/// <summary>
	/// Local-space polygon vertices passed to PolygonCollider2D.SetPath. Null until a preset is
	/// chosen.
	/// </summary>
	private Vector2[] colliderPts;

	private string gibs = "Prefabs/Networked/N_Gibs_Classic";

	// Use this for initialization
	public virtual void Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	}

	public virtual int GetBoost() {
		return boost;
	}
	public virtual int GetAccel() {
		return accel;
	}
	public virtual int GetBSize() {
		return bsize;
	}
	public virtual int GetBSpeed() {
		return bspeed;
	}
	public virtual int GetGravDr() {
		return gravdr;
	}
	public virtual string GetSpritePath() {
		return spritePath;
	}
	public virtual string GetName() {
		return shipname;
	}
	public virtual Vector2[] GetCPath() {
		return colliderPts;
	}
	public virtual string GetGibsPath() {
		return gibs;
	}

	/// <summary>
	/// Classic preset. Boost 4 gives NetworkRocket a max boost of 1.0 + 0.2 * 4 = 1.8 s, and accel
	/// 4 a thrust factor of 390.
	/// </summary>
	public virtual void BecomeClassicShip() {
		boost = 4;
		accel = 4;
		bsize = 2;
		bspeed = 2;
		gravdr = 2;
		spritePath = "Sprites/classic";
		shipname = "Classic";
		colliderPts = new Vector2[] {new Vector2(0f, -0.741f), new Vector2(0.464f, -1f), new Vector2(0.633f, -1f), new Vector2(0.633f, -0.83f), new Vector2(0.08f, 1f), 	new Vector2(-0.08f, 1f), new Vector2(-0.633f, -0.83f), new Vector2(-0.633f, -1f), new Vector2(-0.464f, -1f)};
		gibs = "Prefabs/Networked/N_Gibs_Classic";
	}

	/// <summary>
	/// Top Hat preset. Grav drive 3 gives 1.0 + 0.5 * 3 = 2.5 s of grav drive.
	/// </summary>
	public virtual void BecomeTopHatShip() {
		boost = 1;
		accel = 2;
		bsize = 4;
		bspeed = 4;
		gravdr = 3;
		spritePath = "Sprites/top_hat";
		shipname = "Top Hat";
		colliderPts = new Vector2[] {new Vector2(1f, -1f), new Vector2(1f, -0.8f), new Vector2(0.7f, -0.8f), new Vector2(0.7f, 1f), new Vector2(-0.7f, 1f), new Vector2(-0.7f, -0.8f), new Vector2(-1f, -0.8f), new Vector2(-1f, -1f)};
		gibs = "Prefabs/Networked/N_Gibs_Top_Hat";
	}

	/// <summary>
	/// Grob Cube preset, a square of four corners. Grav drive 5 gives 3.5 s.
	/// </summary>
	public virtual void BecomeGrobCubeShip() {
		boost = 2;
		accel = 1;
		bsize = 5;
		bspeed = 1;
		gravdr = 5;
		spritePath = "Sprites/grob_cube";
		shipname = "Grob Cube";
		colliderPts = new Vector2[] {new Vector2(1f, 1f), new Vector2(-1f, 1f), new Vector2(-1f, -1f), new Vector2(1f, -1f)};
		gibs = "Prefabs/Networked/N_Gibs_Grob_Cube";
	}

	/// <summary>
	/// Bow Tie preset, with the fastest bullets (bspeed 5) and the smallest (bsize 1).
	/// </summary>
	public virtual void BecomeBowTieShip() {
		boost = 2;
		accel = 2;
		bsize = 1;
		bspeed = 5;
		gravdr = 4;
		spritePath = "Sprites/bow_tie";
		shipname = "Bow Tie";
		colliderPts = new Vector2[] {new Vector2(-0.15f, -0.322f), new Vector2(0.15f, -0.322f), new Vector2(0.28f, -0.2f), new Vector2(1f, -0.54f), new Vector2(1f, 0.54f), 

				new Vector2(0.28f, 0.2f), new Vector2(0.15f, 0.322f), new Vector2(-0.15f, 0.322f), new Vector2(-0.28f, 0.2f), new Vector2(-1f, 0.54f), new Vector2(-1f, -0.54f), new Vector2(-0.28f, -0.2f)};
		gibs = "Prefabs/Networked/N_Gibs_Bow_Tie";
	}

	/// <summary>
	/// Circle preset, outlined by 20 points on the unit circle, one every 18 degrees.
	/// </summary>
	public virtual void BecomeCircleShip() {
		boost = 3;
		accel = 3;
		bsize = 3;
		bspeed = 3;
		gravdr = 2;
		spritePath = "Sprites/circle_ship";
		shipname = "Circle";
		colliderPts = new Vector2[] {new Vector2(0, 1), new Vector2(0.309f, 0.951f), new Vector2(0.588f, 0.809f), new Vector2(0.809f, 0.588f), new Vector2(0.951f, 0.309f), 

				new Vector2(1f, 0), new Vector2(0.951f, -0.309f), new Vector2(0.809f, -0.588f), new Vector2(0.588f, -0.809f), new Vector2(0.309f, -0.951f), new Vector2(0, -1),	new Vector2(-0.309f, -0.951f),
			new Vector2(-0.588f, -0.809f), new Vector2(-0.809f, -0.588f), new Vector2(-0.951f, -0.309f), new Vector2(-1f, 0), new Vector2(-0.951f, 0.309f), new Vector2(-0.809f, 0.588f), new Vector2(-0.588f, 0.809f), new Vector2(-0.309f, 0.951f)};

		gibs = "Prefabs/Networked/N_Gibs_Circle_Ship";
	}

	/// <summary>
	/// Axe preset, with top boost and accel. Accel 5 gives a thrust factor of 350 + 50 = 400.
	/// </summary>
	public virtual void BecomeAxeShip() {
		boost = 5;
		accel = 5;
		bsize = 1;
		bspeed = 2;
		gravdr = 1;
		spritePath = "Sprites/axe_ship";
		shipname = "Axe";
		colliderPts = new Vector2[] {new Vector2(0.18f, 0.5f), new Vector2(0.65f, 0.5f), new Vector2(0.65f, -0.04f), new Vector2(1f, -0.04f), new Vector2(1f, 1f), new Vector2(-1f, 1f), 
				new Vector2(-1f, -0.04f), new Vector2(-0.65f, -0.04f), new Vector2(-0.65f, 0.5f), new Vector2(-0.18f, 0.5f), new Vector2(-0.18f, -1f), new Vector2(0.18f, -1f)};
		gibs = "Prefabs/Networked/N_Gibs_Axe";
	}

	public virtual void BecomeShipByIndex(int val) {
		// Indices other than 1 to 6 match no case and change nothing.
		switch (val) {
			case 1:
				BecomeClassicShip();
				break;
			case 2:
				BecomeTopHatShip();
				break;
			case 3:
				BecomeGrobCubeShip();
				break;
			case 4:
				BecomeBowTieShip();
				break;
			case 5:
				BecomeCircleShip();
				break;
			case 6:
				BecomeAxeShip();
				break;
		}
	}
}
