using UnityEngine;

public class SpeedController : MonoBehaviour
{
    Rigidbody2D rb;
    Transform child,child1;
    public AudioSource bounce;
    public bool currentPart;
    public float scaleModifier = 3;
    public float speedModifier = 5;

    bool left = true, right, bounced, onFloor;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // The part needs a child with its own child; the first is the one rotated.
        child = transform.GetChild(0);
        child1 = transform.GetChild(0).GetChild(0);
        // Slow fall until Space raises gravityScale to scaleModifier, 3 by default.
        rb.gravityScale = 0.3f;
        bounce = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Control ends once the part hits a wall, the floor or another part, or loses fusion.
        currentPart = (!bounced && GetComponent<SpacePart>().mICanFusion);
        if (currentPart)//the part is the one being controlled by the player
        {
            if (Input.GetKeyDown(KeyCode.Space))//increase the falling velocity
            {
                // Never set back, so the part keeps falling fast.
                rb.gravityScale = scaleModifier;
            }
            if(Input.GetAxis("Horizontal") != 0)//move the block
            {
                if (Input.GetAxis("Horizontal") > 0)
                {
                    right = true;
                    left = false;
                }
                else
                {
                    left = true;
                    right = false;
                }
                // Units per second: axis times speedModifier, so full input moves 5 by default.
                transform.Translate(Input.GetAxis("Horizontal") * speedModifier * Time.deltaTime, 0, 0);
            }
            if (Input.GetKeyDown(KeyCode.S))//rotate the part
            {
                // Each press turns the shape 90 degrees clockwise.
                child.Rotate(0,0,-90);
            }
        }
        else if (GetComponent<SpacePart>().mICanFusion && !onFloor)//the matching part is seen and it isn't part of the ground yet
        {
            // After a bounce, while airborne, shows the inner sprite and spins 180 degrees per
            // second toward the last steering side.
            child1.GetComponent<SpriteRenderer>().enabled = true;
            if (right)
            {
                child.Rotate(new Vector3(0, 0, (90 * Time.deltaTime) * 2));
            }
            else if (left)
            {
                child.Rotate(new Vector3(0, 0, (-90 * Time.deltaTime) * 2));
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {//if the block is still moving and crash against the wall
            bounced = true;
            bounce.Play();
            // Impulse opposite to steering, 0.2 times the axis value.
            rb.AddForce(new Vector2(-Input.GetAxis("Horizontal")*0.2f, 0), ForceMode2D.Impulse);
        }
        if(collision.gameObject.layer == LayerMask.NameToLayer("Floor") || collision.gameObject.layer == LayerMask.NameToLayer("Part"))//if it touches the floor or other part, it can't be moved anymore
        {
            // Both flags are never cleared here, so floor or part contact ends control for good.
            bounced = true;
            onFloor = true;
        }
    }

}
