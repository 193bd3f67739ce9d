/*
 * Defines the nine shape and colour combinations and the part shapes. A falling part that touches
 * a part with the same colour code locks in place, may merge and may score. A part starts able to
 * fuse and loses that once it separates from a same-coloured part.
 */
using UnityEngine;
public static class MyEnums
{
    public enum MyColors
    {
        QUAD_BLUE,
        QUAD_GREEN,
        QUAD_RED,
        RECT_BLUE,
        RECT_RED,
        RECT_GREEN,
        TR_BLUE,
        TR_RED,
        TR_GREEN,
        /// <summary>
        /// This is a count, not a colour: PartSpawner draws from 0 up to MAX to pick one of the
        /// nine values above.
        /// </summary>
        MAX
    };
    public enum MyType
    {
        TRIANGLE,
        QUAD,
        RECTAGLE
    }
}
public class SpacePart : MonoBehaviour
{
    public DynamicText t;
    public int myColor;
    public MyEnums.MyType type;
    Rigidbody2D mRigidBody;
    public bool mICanFusion;
    // Start is called before the first frame update
    void Start()
    {
        // Takes the first DynamicText found, and its text shows the points gained.
        t = FindObjectOfType<DynamicText>();
        mRigidBody = GetComponent<Rigidbody2D>();
        mICanFusion = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)//When a block part collides with another part or the ground
    {
        if (collision.gameObject.GetComponent<SpacePart>() != null)//if it collides with other part
        {
            int colorIhaveSeen = collision.gameObject.GetComponent<SpacePart>().myColor;
            if (myColor == colorIhaveSeen)//if both are the same color
            {
                // Making the body static fixes it in place whether or not a merge follows.
                mRigidBody.bodyType = RigidbodyType2D.Static;
                if (mICanFusion)
                {
                    DoTheFusion(collision);
                }
                // This reads SpeedController on the same object. Points depend on shape: quad 25,
                // rectangle 75, triangle 100, so a total of 275 plus a triangle becomes 375.
                if (GetComponent<SpeedController>().currentPart)//if the part is the block controled by the player, you receive score
                {
                    if(type == MyEnums.MyType.QUAD)
                    {
                        ScoreManager.instance.total += 25;
                        ScoreManager.instance.totalScore.text = ScoreManager.instance.total + "";
                        t.text.text = "+25";
                        // DynamicText hides the label again once visibleTime has passed.
                        t.text.enabled = true;
                    }
                    else if(type == MyEnums.MyType.RECTAGLE)
                    {
                        ScoreManager.instance.total += 75;
                        ScoreManager.instance.totalScore.text = ScoreManager.instance.total + "";
                        t.text.text = "+75";
                        t.text.enabled = true;
                    }
                    else if(type == MyEnums.MyType.TRIANGLE)
                    {
                        ScoreManager.instance.total += 100;
                        ScoreManager.instance.totalScore.text = ScoreManager.instance.total + "";
                        t.text.text = "+100";
                        t.text.enabled = true;
                    }
                }
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<SpacePart>() != null)
        {
            int colorIhaveSeen = collision.gameObject.GetComponent<SpacePart>().myColor;
            if (myColor == colorIhaveSeen)
            {
                // mICanFusion is set to true only in Start, so after this the part never fuses
                // again.
                mICanFusion = false;
            }
        }
    }

    void DoTheFusion(Collision2D collision)
    {
        for (int i = 0; i < gameObject.GetComponentsInChildren<SpriteRenderer>().Length; i++)
        {
            // Shows every sprite under this part, including any that were disabled.
            gameObject.GetComponentsInChildren<SpriteRenderer>()[i].enabled = true;
        }
        // The touched part becomes a child, so it now moves with this part.
        collision.gameObject.GetComponent<Transform>().transform.parent = gameObject.transform;
    }
}
