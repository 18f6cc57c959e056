/*
 * Server-side twin of the client player list: it starts at Searching... and shows No Players Found
 * when the broadcast map is null or empty.
 */
using UnityEngine;
using System.Collections.Generic;//for Dictionary
using UnityEngine.UI;//for Text

public class MakeTextListPlayers_Server : MonoBehaviour 
{
	GameObject my_GO;
	Text my_Txt;
	string Players;

	void Start () 
	{
		my_GO = gameObject;
		my_Txt = my_GO.GetComponent<Text>();
		Players = "Searching...";
		my_Txt.text = Players;
	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// Server's BroadcastMessage calls this on each refresh, and key 0 is the host.
	/// </summary>
	void UpdatePlayers (Dictionary<int, MP_Player_Info> info)
	{
		if (info == null || info.Count == 0)
		{
			Players = "No Players Found";
			my_Txt.text = Players;
		}
		else
		{	
			Players = string.Empty;
			MP_Player_Info pInfo;
			
			foreach (int key in info.Keys)
			{
				info.TryGetValue(key, out pInfo);
				// Players still named UFO, the name set on connect, skip the CPT prefix.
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
