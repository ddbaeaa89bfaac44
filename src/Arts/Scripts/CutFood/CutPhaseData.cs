/*
 * Serializable settings for one cutting phase, so Unity can store them: knife placement, cut size
 * and the animations to play.
 */
using UnityEngine;


[System.Serializable]
public class CutPhaseData
{
    public CutType cutType;

    public CutDirection cutDirection;

    public Vector2 knifePos;
    public Vector3 knifeAngle;

    public float cutLength;

    public float cutRange;

    public string cutAnimationName;

    public string cutOverAnimationName;

    public GameObject objWith;
}
