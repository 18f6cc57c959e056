/*
 * Plays the current song on one AudioSource and cross-fades to a song chosen by campaign number.
 * Over transitionTime real seconds, the volume falls to 0 in the first half, the clip switches at
 * the midpoint and the volume rises back to 1 in the second half. Awake applies mute when the
 * MusicMute preference is 1.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    AudioSource my_AS;
    public AudioClip MainTheme;
    public AudioClip SongA;
    public AudioClip SongB;
    public AudioClip SongC;
    public AudioClip SongD;
    /// <summary>
    /// Differs from CurrentSong only while a transition is pending or running.
    /// </summary>
    AudioClip NextSong;
    AudioClip CurrentSong;
    float timer = 0.0f;
    float transitionTime = 5.0f;
    void Awake()
    {
        my_AS = gameObject.GetComponent<AudioSource>();
        NextSong = MainTheme;
        CurrentSong = MainTheme;
        if(PlayerPrefs.HasKey("MusicMute") && PlayerPrefs.GetInt("MusicMute") == 1){
            SetMute(true);
        }
    }
    void Update()
    {
        if (timer > 0.0f)
        {
            if (timer > (transitionTime / 2.0f))
            {
                // For example, with the timer at 3.75 of 5, the volume is (3.75 - 2.5) / 2.5 = 0.5
                // during the fade-out.
                my_AS.volume = (timer-(transitionTime/2.0f)) / (transitionTime/2.0f);
                timer -= Time.unscaledDeltaTime;
                // Crossing the midpoint swaps to NextSong once; later frames take the fade-in
                // branch.
                if (timer <= (transitionTime/2.0f))
                {
                    CurrentSong = NextSong;
                    my_AS.Stop();
                    my_AS.clip = CurrentSong;
                    my_AS.Play();
                }
            }
            else
            {
                // For example, with the timer at 1.25, the volume is 1 - 1.25 / 2.5 = 0.5.
                my_AS.volume = 1.0f - (timer / (transitionTime / 2.0f));
                timer -= Time.unscaledDeltaTime;
                if (timer <= 0.0f)
                {
                    my_AS.volume = 1.0f;
                }
            }
        }
        else if (my_AS.volume != 1.0f)
        {
            CurrentSong = NextSong;
            my_AS.Stop();
            my_AS.clip = CurrentSong;
            my_AS.Play();
            my_AS.volume = 1.0f;
        }
    }
    public void SongTransition(int campaignNumber)
    {   
        NextSongSelect(campaignNumber);
        // Asking for the song already playing starts no fade; for example, campaigns 0 to 2 all
        // select MainTheme.
        if (CurrentSong != NextSong)
        {
            timer = transitionTime;
        }
    }
    void NextSongSelect(int campaignNumber)
    {
        switch (campaignNumber)
        {
            case 0:
                NextSong = MainTheme;
                break;
            case 1:
                NextSong = MainTheme;
                break;
            case 2:
                NextSong = MainTheme;
                break;
            case 3:
                NextSong = SongA;
                break;
            case 4:
                NextSong = SongA;
                break;
            case 5:
                NextSong = SongB;
                break;
            case 6:
                NextSong = SongB;
                break;
            case 7:
                NextSong = SongC;
                break;
            case 8:
                NextSong = SongC;
                break;
            case 9:
                NextSong = SongD;
                break;
            case 10:
                NextSong = SongD;
                break;
            // Any other number leaves NextSong as it was.
            default:
                break;
        }
    }
    public void SetMute(bool m) {
        my_AS.mute = m;
    }

    void OnApplicationQuit()
    {
        my_AS.Stop();
    }
}
