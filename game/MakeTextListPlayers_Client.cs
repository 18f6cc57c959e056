/*
 * Shows one entry per player in this object's Text, built from the map that UpdatePlayers
 * receives; a null or empty map shows Searching....
 */
using UnityEngine;
using System.Collections.Generic;//for Dictionary
using UnityEngine.UI;//for Text

public class MakeTextListPlayers_Client : MonoBehaviour 
{
	GameObject my_GO;
	Text my_Txt;
	string Players;

	// Use this for initialization
	void Start () 
	{
		my_GO = gameObject;
		my_Txt = my_GO.GetComponent<Text>();
		Players = "No Players Found";
		my_Txt.text = Players;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Reached by message name, as with Server's BroadcastMessage of UpdatePlayers, and rebuilds
	/// the whole string on each call.
	/// </summary>
	void UpdatePlayers (Dictionary<int, MP_Player_Info> info)
	{
		if (info == null || info.Count == 0)
		{
			Players = "Searching...";
			my_Txt.text = Players;
		}
		else
		{	
			Players = string.Empty;
			MP_Player_Info pInfo;

			foreach (int key in info.Keys)
			{
				info.TryGetValue(key, out pInfo);
				// UFO, the name new players get on connect, skips the CPT prefix; e.g. user Ann,
				// player 1, ping 40 gives CPT Ann then NUM 1 : Ping 40 ms.
				if (pInfo.npi.GetUsername() == "UFO")
					Players += "UFO";
				else
					Players += "CPT " + pInfo.npi.GetUsername();
				Players += "\nNUM " + pInfo.np.ToString() + " : Ping " + pInfo.AvgPing + " ms\n";
			}
			my_Txt.text = Players;
		}
	}
}
