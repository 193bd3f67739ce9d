/*
 * Switches music by subscribing to TimeManager's day and night events and MainMenu's hide event.
 * This happens in Start, so those singletons must exist by then. Only the day handler plays an
 * AudioSource, and the menu and night handlers just log.
 */
using UnityEngine;
using UnityEngine.Audio;
public class SoundManager : MonoBehaviour
{
    static SoundManager _instance;
    public static SoundManager instance { get { return _instance; } }
    public AudioSource menuSong, daySong, nightSong;

    // Start is called before the first frame update
    void Start()
    {
        PlayMenuMusic();
        if (_instance == null)
        {
            _instance = this;
        }
        TimeManager.instance.OnDay += PlayDayTimeMusic;
        TimeManager.instance.OnNight += PlayNightTimeMusic;
        MainMenu.instance.OnHide += PlayDayTimeMusic;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayMenuMusic()
    {
        Debug.Log("Menu music!");
    }

    public void PlayDayTimeMusic()
    {
        Debug.Log("Daytime Music!");
        daySong.Play();
    }

    public void PlayNightTimeMusic()
    {
        Debug.Log("Nighttime Music!");
    }
}
