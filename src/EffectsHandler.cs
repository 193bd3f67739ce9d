/*
 * Drives a day-to-night shader blend from one slider. Each frame handleEffects goes into the
 * ground, sky and snow materials and into a full-screen material that OnRenderImage applies. Start
 * also gives the tagged Wind object a random speed and starts star generation on this object's
 * StarPool.
 */
using UnityEngine;

public class EffectsHandler : MonoBehaviour
{
    [Range(0f, 0.45f)]
    public float handleEffects;

    [HideInInspector]
    bool snow;
    [HideInInspector]
    GameObject ground, sky;

    public Material nightEffect;
    
    public  GameObject[] snowArray = new GameObject[5];

    private void Awake()
    {
        // The child names must match exactly, because Find returns null and the .gameObject access
        // then throws.
        sky = gameObject.transform.Find("Background").gameObject;
        ground = gameObject.transform.Find("Ground").gameObject;

    }
    #region MonoBehaviour
    // Start is called before the first frame update
    void Start()
    {
        if(GameObject.FindGameObjectWithTag("Wind").GetComponent<Wind>() != null)
        {
            GameObject.FindGameObjectWithTag("Wind").GetComponent<Wind>().windSpeed = Random.Range(0, 0.01f); ;
        }
        gameObject.GetComponent<StarPool>().StartEffect();
    }
    // Update is called once per frame
    void Update()
    {
        HandleEffects();
    }
    #endregion

    #region class methods
    void HandleEffects()
    {
        ground.GetComponent<SpriteRenderer>().material.SetFloat("_Progress", handleEffects);
        sky.GetComponent<SpriteRenderer>().material.SetFloat("_Progress", handleEffects);
        for (int i = 0; i < snowArray.Length; i++)
        {
            // Snow moves 1.5 times faster, so the slider maximum of 0.45 gives it 0.675.
            snowArray[i].GetComponent<SpriteRenderer>().material.SetFloat("_Progress", handleEffects*1.5f);
        }
        nightEffect.SetFloat("_Alpha", handleEffects);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // This runs only when the component is on a camera, and it sends every rendered frame
        // through nightEffect.
        Graphics.Blit(source,destination, nightEffect);
    }
    #endregion

}
