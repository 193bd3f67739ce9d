/*
 * After the game starts, drops a random space part at each interval, first sliding the spawner to
 * a random x. Each new part gets a colour code and is added to parts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartSpawner : MonoBehaviour
{
    static PartSpawner _instance;
    public static PartSpawner instance { get { return _instance; } }
    public SpacePart quadblue, quadred, quadgreen, rectgreen, rectred, rectblue, triangred, triangreen, triangblue;
    /// <summary>
    /// Every spawn adds an entry here, and Meteor removes the entry for a part it destroys.
    /// </summary>
    public List<SpacePart> parts;
    public float mSpawningTime;
    float mTime = 0f;


    // Start is called before the first frame update
    void Start()
    {
        if (_instance == null)
        {
            // The first spawner to run Start becomes the shared instance, and later ones leave it
            // as it is.
            _instance = this;
        }
    }


    void InstantiateSpacePart(SpacePart spacePart, int color)
    {
        SpacePart a = Instantiate(spacePart, transform.position, Quaternion.identity);
        // SpacePart compares myColor between touching parts to decide on fusion, so equal codes
        // count as matching.
        a.myColor = color;
        parts.Add(a);
    }

    void ChoosePart()
    {
        // The integer overload excludes the upper bound, so MAX is never drawn and one of the nine
        // cases always runs.
        int a = Random.Range(0, (int)MyEnums.MyColors.MAX);
        switch (a)
        {
            case (int)MyEnums.MyColors.QUAD_BLUE:
                // The colour code follows the prefab passed: every blue prefab gets 1, every green
                // one 2, every red one 3.
                InstantiateSpacePart(quadblue, 1);
                break;
            case (int)MyEnums.MyColors.QUAD_GREEN:
                InstantiateSpacePart(quadgreen, 2);
                break;
            case (int)MyEnums.MyColors.QUAD_RED:
                InstantiateSpacePart(quadred, 3);
                break;
            case (int)MyEnums.MyColors.RECT_BLUE:
                InstantiateSpacePart(rectblue, 1);
                break;
            case (int)MyEnums.MyColors.RECT_RED:
                InstantiateSpacePart(rectgreen, 2);
                break;
            case (int)MyEnums.MyColors.RECT_GREEN:
                InstantiateSpacePart(rectred, 3);
                break;
            case (int)MyEnums.MyColors.TR_BLUE:
                InstantiateSpacePart(triangblue, 1);
                break;
            case (int)MyEnums.MyColors.TR_RED:
                InstantiateSpacePart(triangred, 3);
                break;
            case (int)MyEnums.MyColors.TR_GREEN:
                InstantiateSpacePart(triangreen, 2);
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (TimeManager.instance.startGame)
        {
            mTime += Time.deltaTime;
            if (mTime >= mSpawningTime)
            {
                // x falls between -2 and 2, while y and z keep the spawner's placement.
                float randomNum = Random.Range(-2f, 2f);
                transform.position = new Vector3(randomNum, transform.position.y, transform.position.z);
                ChoosePart();

                // Resetting to zero throws away any overshoot, so each interval is a little longer
                // than mSpawningTime.
                mTime = 0;
            }
        }
    }
}
