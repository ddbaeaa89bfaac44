/*
 * Starts endless horizontal DOTween moves on two groups of transforms: LeftGoods head toward
 * random negative x values and RightGoods toward random positive ones.
 */
using DG.Tweening;
using UnityEngine;

public class HighRisersGoods : MonoBehaviour
{
    public Transform[] LeftGoods;
    public Transform[] RightGoods;
    void Start()
    {
       LeftMove();
       RightMove();
    }

    void LeftMove()
    {
        // Each element gets its own random target and a whole-number duration of 5 to 9 seconds.
        // SetLoops(-1) restarts each move forever. Element 0 is set up separately, so the array
        // needs at least one entry.
        for (int i = 1; i < LeftGoods.Length; i++)
        {
            LeftGoods[i].DOMoveX(UnityEngine.Random.Range(-100, -150), UnityEngine.Random.Range(5, 10)).SetLoops(-1);
        }

        LeftGoods[0].DOMoveX(UnityEngine.Random.Range(-100, -150), UnityEngine.Random.Range(5, 10)).SetLoops(-1).onComplete = () =>
        {
            LeftMove();
        };
    }

    void RightMove()
    {
        for (int i = 1; i < RightGoods.Length; i++)
        {
            RightGoods[i].DOMoveX(UnityEngine.Random.Range(100, 150), UnityEngine.Random.Range(5, 10)).SetLoops(-1);
        }

        RightGoods[0].DOMoveX(UnityEngine.Random.Range(100, 150), UnityEngine.Random.Range(5, 10)).SetLoops(-1).onComplete = () =>
        {
            RightMove();
        };
    }

}
