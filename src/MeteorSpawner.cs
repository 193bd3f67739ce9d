using UnityEngine;

public class MeteorSpawner : MonoBehaviour
{
    public GameObject prefab;
    public float timeToSpawnMeteors;
    float currentTimer = 0;
    GameObject meteor;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spawns only once the game has started, one meteor every timeToSpawnMeteors seconds,
        // along this object's up axis.
        if (TimeManager.instance.startGame)
        {
            currentTimer += Time.deltaTime;
            if (currentTimer >= timeToSpawnMeteors)
            {
                // Reset to 0, so time past the interval is dropped.
                currentTimer = 0;
                Debug.Log("Spawn!");
                meteor = Instantiate(prefab);
                meteor.GetComponent<Meteor>().Init(transform.position, transform.up);
            }
        }
    }
}
