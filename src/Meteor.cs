using System.Collections.Generic;
using UnityEngine;
public class Meteor : MonoBehaviour
{

    public float speed;
    Rigidbody2D rb;
    SpriteRenderer sprite;
    bool exploding;
    #region Audios

    public AudioSource travel,explode;

    #endregion

    public float rangeOfDamage = 1f;
    public float explosionForce = 2f;
    public GameObject asteroidParticle;

    float lifeTime = 2f;

    // Start is called before the first frame update
    void Start()
    {

        rb = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Update follows the up axis set here.
    /// </summary>
    public void Init(Vector3 position, Vector3 fwd)//To change the position of the meteor
    {
        transform.position = position;
        transform.up = fwd;
        travel.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Flies along its up axis at speed units per second.
        transform.position += transform.up * Time.deltaTime * speed;
    }

    public void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition,
       float explosionRadius, float upmodifier)
    {
        var dir = (body.transform.position - explosionPosition);
        // 1 at the centre, 0 at the radius; distance 0.5 with radius 1 gives half force.
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        Vector3 baseForce = dir.normalized * explosionForce * wearoff;
        body.AddForce(baseForce);

        // Wears off like the base force, upmodifier times as strong, along positive y.
        float upWearoff = upmodifier * wearoff;
        Vector3 upForce = Vector2.up * explosionForce * upWearoff;
        body.AddForce(upForce);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The explode sound plays only on the first collision.
        if (!exploding)
        {
            exploding = true;
            explode.Play();
        }
        if (collision.gameObject.GetComponent<SpeedController>())
        {

            // Only parts with mICanFusion still true inside rangeOfDamage of the hit part are
            // pushed.
            Collider2D[] blocks = Physics2D.OverlapCircleAll(collision.gameObject.transform.position, rangeOfDamage);
            Debug.Log(blocks.Length);
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i].GetComponent<Rigidbody2D>() && blocks[i].GetComponent<SpacePart>() && blocks[i].GetComponent<SpacePart>().mICanFusion)
                {
                    AddExplosionForce(blocks[i].GetComponent<Rigidbody2D>(), explosionForce, collision.gameObject.transform.position, rangeOfDamage, 2);
                }
            }

            if (collision.gameObject.GetComponent<SpacePart>().mICanFusion)
            {
                //The block is still being controled by the player, we need to destroy the whole ship
                GameObject asteroid = Instantiate(asteroidParticle, transform.position, Quaternion.identity);
                asteroid.GetComponent<ParticleSystem>().Play();
                Destroy(collision.gameObject);
                // Destroy is deferred to the end of the frame, so GetComponent still finds the
                // part here.
                PartSpawner.instance.parts.Remove(collision.gameObject.GetComponent<SpacePart>());
                Destroy(gameObject);
            }
            else
            {
                GameObject asteroid = Instantiate(asteroidParticle, transform.position, Quaternion.identity);
                asteroid.GetComponent<ParticleSystem>().Play();
                Destroy(gameObject);
                //Nothing happens, the block is one of the parts stacked in the ground, so we only need to destroy the meteor
            }
        }
        // Collisions with anything else still remove the meteor after lifeTime, 2 seconds.
        Destroy(gameObject, lifeTime);
    }
}
