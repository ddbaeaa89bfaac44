/*
 * Moves a cloud to Pos while fading it to 0.1 alpha over a random whole 8–14 seconds, then snaps
 * it back to its start, restores white and repeats indefinitely.
 */
using DG.Tweening;
using UnityEngine;

public class CloudCtrl : MonoBehaviour
{
    public Vector3 Pos;
    private Vector3 _originPos;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {
        _originPos = transform.position;
        CloudMove();
    }

	private void CloudMove()
    {
        var time = Random.Range(8, 15);
        GetComponent<SpriteRenderer>().DOFade(0.1f,time);
        transform.DOMove(Pos, time).onComplete = () =>
        {
            transform.position = _originPos;
            GetComponent<SpriteRenderer>().color = Color.white;
            CloudMove();
        };
    }
}
