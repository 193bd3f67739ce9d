using UnityEngine;
using UnityEngine.UI;
public class ScoreManager : MonoBehaviour
{
    static ScoreManager _instance;
    public static ScoreManager instance { get { return _instance; } }
    public Text totalScore, comboText;
    public bool comboActive;
    float currentComboLifetime;
    public float comboLifeTime;
    public int total;

    // Start is called before the first frame update
    void Start()
    {
        // Shows the starting total before any part scores.
        totalScore.text = total + "";
        // The first instance wins; SpacePart and ShipRepairProgress read total through instance.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
