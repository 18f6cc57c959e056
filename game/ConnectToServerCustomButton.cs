/*
 * Connects to an IP and port read from two UI text fields found by name. When Network.Connect
 * reports no error, it moves the networking Client into its lobby; errors only go to the log.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectToServerCustomButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void CustomConnect() {
        string ip_s = string.Empty;
        int port_i = 0;

        ip_s = GameObject.Find("IPInputText").GetComponent<Text>().text;
        // Empty or non-numeric text leaves the port at 0.
        int.TryParse(GameObject.Find("PortInputText").GetComponent<Text>().text, out port_i);
        Debug.Log(ip_s + " : " + port_i);

        // A port of 0 means no usable number was typed, so no connection is tried.
        if (port_i != 0) {
            NetworkConnectionError error = Network.Connect(ip_s, port_i);
            // The lobby opens as soon as the attempt starts, without waiting for the server to
            // answer.
            if (error == NetworkConnectionError.NoError) {
                Client thisClient = GameObject.FindWithTag("Networking").GetComponent<Client>();
                thisClient.ConnectedTransition();
            }
            else {
                Debug.Log(error.ToString());
            }
        }
        
    }
}
