using UnityEngine;

public class ShipRepairProgress : MonoBehaviour
{
    public SpriteRenderer left, middle1, middle2, right;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Checked highest first, so each frame enables one piece; this class never disables them.
        // 1200 also sets youWin.
        if (ScoreManager.instance.total >= 1200)
        {
            right.enabled = true;
            TimeManager.instance.youWin = true;
        }
        else if (ScoreManager.instance.total >= 600)
        {
            middle2.enabled = true;
        }
        else if (ScoreManager.instance.total >= 400)
        {
            middle1.enabled = true;
        }
        else if (ScoreManager.instance.total >= 300)
        {
            left.enabled = true;
        }
    }
}
