/*
 * After a random delay of up to two seconds, each point pulses endlessly to scale 0.6, so points
 * pulse out of step. ChangeSprite swaps the sprite and stops further clicks.
 */
using DG.Tweening;
using UnityEngine;

public class RoomPointCtrl : MonoBehaviour {
    [SerializeField] private Sprite _sprite;

    private void Awake() {
    }

    private void OnDestroy() {
    }

    private void Start() {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(Random.Range(0f, 2f), () => {
            transform.DOScale(0.6f, 0.8f).SetLoops(-1, LoopType.Yoyo);
        });
    }

    public void ChangeSprite() { 
        GetComponent<SpriteRenderer>().sprite = _sprite;
        GetComponent<Collider2D>().enabled = false;
    }
}
