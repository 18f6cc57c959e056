/*
 * Drives the multiplayer setup screen on the Networking object: it reads the IP and port fields,
 * starts Client or Server, and enables the matching component only once connecting or hosting
 * succeeds. Which of the two is enabled then decides where lobby and quit calls go. Escape toggles
 * a quit panel, and QuitMPToMainMenu removes the canvas, event system and this object before
 * loading the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectNetBehavior : MonoBehaviour {

	/// <summary>
	/// Used whenever a port field is left blank.
	/// </summary>
	public const int DEFAULT_PORT = 25002;
	Server ser;
	Client cli;
	GameObject my_GO;
	public Transform SelectPanel;
	Transform GameCanvas_T;
	GameObject GameEventSystem_GO;
	Transform Quit_T;

	void Start () 
	{
		// Kept across scene loads, so the Server and Client on this same object keep the
		// connection during matches.
		DontDestroyOnLoad(gameObject);
		my_GO = gameObject;
		ser = my_GO.GetComponent<Server>();
		cli = my_GO.GetComponent<Client>();
		GameCanvas_T = GameObject.FindWithTag("MainCanvas").transform;
		GameEventSystem_GO = GameObject.FindWithTag("MP_EventSystem");
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Quit_T doubles as the toggle state: null means no quit panel is open.
			if (Quit_T == null)
			{
				Quit_T = ((GameObject)Instantiate( Resources.Load("Prefabs/Panels/MPQuitPanel"))).transform;
				Quit_T.SetParent(GameCanvas_T, false);
			}
			else
			{
				Destroy(Quit_T.gameObject);
				Quit_T = null;
			}
		}
	}

	public void BecomeClient ()
	{
		string s_ip = string.Empty;
		int i_port = 0;
		NetworkConnectionError nce = NetworkConnectionError.IncorrectParameters;


		s_ip = GameObject.Find("IPInputText").GetComponent<Text>().text;
		// A blank port uses DEFAULT_PORT; text that does not parse, such as 25a02, reaches the
		// error panel, which shows IncorrectParameters because nce still holds its starting value.
		if (GameObject.Find("PortInputText").GetComponent<Text>().text == string.Empty)
		{
			nce = cli.ConnectTo(s_ip, DEFAULT_PORT);
		}
		else if (int.TryParse( GameObject.Find("PortInputText").GetComponent<Text>().text, out i_port))
		{
			nce = cli.ConnectTo(s_ip, i_port);
		}
		else//otherwise, incorrect input - error popup
		{

			ConnectionFailurePanel cfp = ((GameObject)Instantiate (Resources.Load("Prefabs/Panels/ConnectionFailurePanel"))).GetComponent<ConnectionFailurePanel>();
			cfp.transform.SetParent(GameCanvas_T, false);
			cfp.SetErrorText(nce.ToString());
		}
	}

	/// <summary>
	/// The error panel is parented to the select panel, so it goes when that panel is destroyed.
	/// </summary>
	public void OnFailedToConnect (NetworkConnectionError nce)
	{
		ConnectionFailurePanel cfp = ((GameObject)Instantiate (Resources.Load("Prefabs/Panels/ConnectionFailurePanel"))).GetComponent<ConnectionFailurePanel>();
		cfp.transform.SetParent(SelectPanel, false);
		cfp.SetErrorText(nce.ToString());
	}
	
	/// <summary>
	/// Client is enabled only now that the connection exists, and ActivateLobby and
	/// QuitMPToMainMenu test that flag.
	/// </summary>
	public void OnConnectedToServer ()
	{
		Destroy (SelectPanel.gameObject);
		SelectPanel = null;
		cli.enabled = true;
	}


	//server stuff

	public void BecomeServer ()
	{
		int i = 0;
		NetworkConnectionError nce = NetworkConnectionError.IncorrectParameters;
		if (GameObject.Find("ServerPortInputText").GetComponent<Text>().text == string.Empty)
		{
			nce = ser.StartServer(DEFAULT_PORT);
			// On a failed start the select panel stays and Server remains disabled.
			if (nce == NetworkConnectionError.NoError)
			{
				Destroy (SelectPanel.gameObject);
				SelectPanel = null;
				ser.enabled = true;
			}
		}
		else if (int.TryParse( GameObject.Find("ServerPortInputText").GetComponent<Text>().text, out i))
		{
			nce = ser.StartServer(i);
			if (nce == NetworkConnectionError.NoError)
			{
				Destroy (SelectPanel.gameObject);
				SelectPanel = null;
				ser.enabled = true;
			}
		}
		else
		{
			ConnectionFailurePanel cfp = ((GameObject)Instantiate (Resources.Load("Prefabs/Panels/ConnectionFailurePanel"))).GetComponent<ConnectionFailurePanel>();
			cfp.transform.SetParent(GameCanvas_T, false);
			cfp.SetErrorText(nce.ToString());
		}
	}

	public void ActivateLobby ()
	{
		// Server is checked first, so its lobby opens if both flags were ever set.
		if (ser.enabled)
		{
			ser.ActivateLobby();
		}
		else if (cli.enabled)
		{
			cli.ActivateLobby();
		}
	}

	public void QuitMPToMainMenu ()
	{
		// Client is checked first; when neither role is active, only the select and quit panels
		// are torn down, and any connection attempt is dropped.
		if (cli.enabled)
		{
			cli.QuitMP ();
			cli.enabled = false;
		}
		else if (ser.enabled)
		{
			ser.QuitMP ();
			ser.enabled = false;
		}
		else
		{
			// A connection still being made, with no role enabled yet, is dropped as well.
			Network.Disconnect();
			if (Quit_T != null)
			{
				Destroy (Quit_T.gameObject);
				Quit_T = null;
			}
			Destroy (SelectPanel.gameObject);
			SelectPanel = null;
		}
		// These steps run after every branch: the canvas and event system go, the menu scene
		// loads, this persistent object is destroyed, and timeScale is put back to 1.
		Destroy(GameCanvas_T.gameObject);
		Destroy(GameEventSystem_GO);
		Application.LoadLevel ("main_menu");
		Destroy (gameObject);
		Time.timeScale = 1;
	}
}
