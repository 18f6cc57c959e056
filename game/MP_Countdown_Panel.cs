/*
 * Shows a countdown from 5 to 1 while slowing game time to a fifth of normal speed. A sound plays
 * each time the number changes from 4 down to 1. When the count ends, it restores normal time
 * scale and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MP_Countdown_Panel : MonoBehaviour {
    AudioSource my_AS;
    public AudioClip CountdownSound;
    public Text Countdown_Te;
    private float timer = 5.0f;

	// Use this for initialization
	void Start () {
        my_AS = gameObject.GetComponent<AudioSource>();
        Time.timeScale = 0.2f;
        Countdown_Te.text = "5";
        
	}
	
	// Update is called once per frame
	void Update () {
        // Each branch plays the sound only on the first frame its number appears, found by the
        // text still holding the previous number.
        if (timer > 4.0f) {
            Countdown_Te.text = "5";
        }
        else if (timer > 3.0f) {
            if (Countdown_Te.text == "5") {
                my_AS.PlayOneShot(CountdownSound);
            }
            Countdown_Te.text = "4";
        }
        else if (timer > 2.0f) {
            if (Countdown_Te.text == "4") {
                my_AS.PlayOneShot(CountdownSound);
            }
            Countdown_Te.text = "3";
        }
        else if (timer > 1.0f) {
            if (Countdown_Te.text == "3") {
                my_AS.PlayOneShot(CountdownSound);
            }
            Countdown_Te.text = "2";
        }
        else if (timer > 0.0f) {
            if (Countdown_Te.text == "2") {
                my_AS.PlayOneShot(CountdownSound);
            }
            Countdown_Te.text = "1";
        }
        else {
            Time.timeScale = 1.0f;
            Destroy(gameObject);
        }
        // Unscaled time keeps the count in real seconds despite the 0.2 time scale, so the whole
        // countdown lasts about 5 seconds.
        timer -= Time.unscaledDeltaTime;
	}
}
