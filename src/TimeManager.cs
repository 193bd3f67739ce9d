using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager instance { get { return _instance; } }
    private static TimeManager _instance;

    public delegate void DayNightHandler();
    public event DayNightHandler OnDay, OnNight;

    public bool startGame;
    public bool youWin;
    public float dayLength = 20;
    float currentTime;
    bool night;

    private void Awake()
    {
        // The first instance wins; SoundManager adds its handlers in Start.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        MainMenu.instance.OnHide += StartGame;
    }

    // Update is called once per frame
    void Update()
    {
        // Once the game runs, night and day take turns every dayLength seconds, night first.
        if (startGame)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= dayLength)
            {
                currentTime = 0;
                night = !night;
                if (night)
                {
                    OnNight();
                }
                else
                {
                    OnDay();
                }
            }
        }
    }

    void StartGame()
    {
        // The day begins when the menu hides.
        startGame = true;
    }
}
