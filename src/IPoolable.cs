/*
 * Hooks for a pooled object when it is taken from its pool and when it is returned.
 */
using UnityEngine;

public interface IPoolable
{

     void OnAcquire();
     void OnRelease();
}
