using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MP_Level : MonoBehaviour 
{
	GameObject GameCanvas_GO;
	Stack unusedSpawns = new Stack();
	Dictionary<string, MP_Spawn> spawn_Dict = new Dictionary<string, MP_Spawn>();
	List<NetworkPlayer> Players = new List<NetworkPlayer>();
	bool gameActive = true;


	/// <summary>
	/// Runs on every scene load, so the spawn pool, spawn map, player list and round state are
	/// rebuilt here rather than carried over from the last round.
	/// </summary>
	void OnLevelWasLoaded () 
	{
		gameActive = true;
		unusedSpawns = new Stack();
		spawn_Dict = new Dictionary<string, MP_Spawn>();
		Players = new List<NetworkPlayer>();
		Time.timeScale = 1;

		foreach (GameObject sp in GameObject.FindGameObjectsWithTag("MP_Spawn"))
		{
			// Spawns go on a stack, so they are handed out in reverse of the order the tag search
			// returned them.
			unusedSpawns.Push(sp.GetComponent<MP_Spawn>());
		}//at present, there shouldnt be any difference in who gets which spawn, treat it as if it were a big, all-free pool... so no array of claimedSpawns.

		GameCanvas_GO = GameObject.FindWithTag("MainCanvas");
		GameObject g = (GameObject)Instantiate(Resources.Load("Prefabs/MP_Panels/MP_Countdown_Panel")); 
		g.transform.SetParent(GameCanvas_GO.transform, false);
	}

	public MP_Spawn ClaimSpawn(NetworkPlayer np)
	{
		// With no spawn left the player is not added to Players, so they never count toward the
		// round's end.
		if (unusedSpawns.Count <= 0)
			return null;

		Players.Add(np);

		MP_Spawn ms;
		ms = (MP_Spawn)unusedSpawns.Pop();
		// Keyed by NetworkPlayer.ToString(); a second claim by the same player throws on the
		// duplicate key.
		spawn_Dict.Add(np.ToString(), ms);

		return ms;
	}

	public MP_Spawn GetClaimedMPSpawn(string s)
	{
		MP_Spawn ms;
		if (!spawn_Dict.TryGetValue(s, out ms))
			return null;
		return ms;
	}


	public void PlayerDied(NetworkPlayer np)
	{
		Players.Remove(np);
		Debug.Log("player died");
		// Ends the round when one or zero players remain.
		if (Players.Count <= 1)
		{
			RoundOver();
			Debug.Log("round over");
		}
	}

	public void RoundOver()
	{
		// gameActive makes this run once per level, so repeated deaths cannot announce two
		// winners.
		if (gameActive)
		{
			gameActive = false;
			if (Players.Count == 0)
			{
				// "-1null" is the marker Server.SetRoundOver reads as "nobody won".
				GameObject.FindWithTag("Networking").GetComponent<Server>().SetRoundOver("-1null");
			}
			foreach (NetworkPlayer np in Players)
			{
				GameObject.FindWithTag("Networking").GetComponent<Server>().SetRoundOver(np.ToString());
				break;//only one iteration necessary
			}
		}
	}
}
