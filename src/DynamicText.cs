using UnityEngine;
using UnityEngine .UI;

public class DynamicText : MonoBehaviour
{
    public float visibleTime = 2;
    public Color color;
    public Text text;
    float currentTime;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponentInChildren<Text>();
        text.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the popup visibleTime seconds after it is enabled; the timer then restarts at 0.
        if (text.enabled)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= visibleTime)
            {
                text.enabled = false;
                currentTime = 0;
            }
        }
    }
}
