/*
 * Moves a cloud left by a random step each frame. When it touches the trigger named
 * "CloudCollider" it jumps back to the position recorded in Start and picks a new speed.
 */
using UnityEngine;

public class Clouds : MonoBehaviour
{

    [HideInInspector]
    float speed;
    [HideInInspector]
    Vector3 startPos;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        SetSpeed();
    }

    // Update is called once per frame
    void Update()
    {
        HandleMovement();
    }

    void HandleMovement()
    {
        transform.Translate(new Vector3(-speed, 0, 0));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "CloudCollider")
        {
            SetPos();
            SetSpeed();
        }
    }

    void SetSpeed()
    {
        // The step is in units per frame: 0.05 at 60 fps is 3 units a second.
        speed = Random.Range(0.005f, 0.05f);
    }

    void SetPos()
    {
        gameObject.transform.position = startPos;
    }
}
