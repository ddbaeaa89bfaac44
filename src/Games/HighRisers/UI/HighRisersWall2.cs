/*
 * Raises this wall when a Player touches it, by collision or by trigger, and stops reacting once
 * it enters a Wall2-tagged trigger.
 */
using DG.Tweening;
using UnityEngine;

public class HighRisersWall2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Random.Range(int, int) excludes its upper bound, so the wall rises 1.5 or 3 units
            // over 0.5 seconds from its current position.
            transform.DOLocalMoveY(transform.localPosition.y + 1.5f * Random.Range(1, 3), 0.5f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            transform.DOLocalMoveY(transform.localPosition.y + 1.5f * Random.Range(1, 3), 0.5f);
        }
        if (collision.gameObject.tag == "Wall2")
        {
            // Removes only this component; the wall stays in place, but player contact no longer
            // moves it.
            Destroy(GetComponent<HighRisersWall2>());
        }
    }
}
