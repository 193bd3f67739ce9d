/*
 * Keeps a stack of inactive stars parked at (100, 100) under one container. While the effect runs
 * it hands out one star per frame at a random point above the view. Stars return through Release,
 * and Expand refills the stack when it runs low.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarPool : MonoBehaviour
{
    #region Class variables
    Stack<Star> _starstack;
    [HideInInspector]
    public Vector2 spawnpos;
    public Star prefab;

    GameObject starcontainer;
    public int amount;

    #endregion
    #region Monobehaviour
    void Awake()
    {
        starcontainer = new GameObject();
        starcontainer.name = "StarPool container";
        _starstack = new Stack<Star>();
        // The <= bound creates amount + 1 stars, so an amount of 10 gives 11.
        for (int i = 0; i <= amount; i++)
        {
            Star temp = Instantiate(prefab);
            temp.transform.position = new Vector2(100, 100);
            temp.gameObject.SetActive(false);
            Add(temp);
        }
    }

    public void StartEffect()
    {
        // The coroutine is started by name, and StopEffect ends it through StopAllCoroutines.
        StartCoroutine("GenerateStars");
    }

    public void StopEffect()
    {
        StopAllCoroutines();
    }

    // Update is called once per frame
    void Update()
    {
        Expand();
    }
    #endregion
    #region pool methods
    public Star Acquire()
    {
        // Pop throws on an empty stack, and Expand's refill is there to keep the stack from
        // emptying.
        var temp = _starstack.Pop();
        temp.transform.position = spawnpos;
        temp.gameObject.SetActive(true);
        temp._starpool = this;
        temp.OnAcquire();
        return temp;
    }

    void Add(Star obj)
    {
        obj.transform.parent = starcontainer.transform;
        obj.gameObject.SetActive(false);
        _starstack.Push(obj);
    }

    public void Release(Star obj)
    {
        obj.speed = 0;
        _starstack.Push(obj);
        obj.gameObject.SetActive(false);
        obj.transform.position = new Vector2(100,100);
    }

    IEnumerator GenerateStars()
    {
        new WaitForEndOfFrame();
        while (true)
        {
            spawnpos = new Vector2(Random.Range(-4f, 4f), Random.Range(7, 10f));
            // Yielding a plain object resumes on the next frame, so one star appears per frame at
            // x between -4 and 4 and y between 7 and 10.
            yield return Acquire();
        }
    }

    void Expand()
    {
        // When fewer than five stars remain, twenty more are created and parked.
        if (_starstack.Count < 5)
        {
            for (int i = 0; i < 20; i++)
            {
                Star temp = Instantiate(prefab);
                temp.transform.position = new Vector2(100, 100);
                temp.gameObject.SetActive(false);
                Add(temp);
            }
        }
    }

    #endregion
}
