/*
 * Pooled falling star that drifts sideways by speed each frame and returns to its pool once it
 * drops below y = -5. It takes its speed from the object named "Wind", and the pool resets that
 * speed to zero on release.
 */
using UnityEngine;

public class Star : MonoBehaviour, IPoolable
{
    [HideInInspector]
    public float randfloat;
    [HideInInspector]
    public float negfloat;
    Rigidbody2D rb;
    [HideInInspector]
    public StarPool _starpool;
    [HideInInspector]
    public float speed;
    #region Monobehaviour
    // Update is called once per frame
    void Update()
    {
        if(gameObject.transform.position.y < -5)
        {
            OnRelease();
        }
        WindEffect();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Wind" && collision.gameObject.GetComponent<Wind>()!= null)
        {
            speed = collision.gameObject.GetComponent<Wind>().windSpeed;
        }
    }
    #endregion
    public void WindEffect()
    {
        gameObject.transform.Translate(new Vector3(speed, 0, 0));
    }

    public void OnAcquire()
    {
        
    }

    public void OnRelease()
    {
        // StarPool.Acquire sets _starpool, so a star has to be acquired before it can release
        // itself.
        _starpool.Release(this);
    }
}
