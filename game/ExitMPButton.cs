using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leaves multiplayer through the object named Networking.
/// </summary>
public class ExitMPButton : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Found by name rather than by tag, so the object must be named exactly Networking.
            GameObject.Find("Networking").GetComponent<SelectNetBehavior>().QuitMPToMainMenu();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
