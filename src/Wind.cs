/*
 * Holds the speed that EffectsHandler randomizes and that stars copy when they enter its trigger.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    [HideInInspector]
    public float windSpeed;
}
