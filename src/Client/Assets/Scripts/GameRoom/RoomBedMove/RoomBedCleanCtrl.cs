/*
 * Runs the bed-changing step, driven by two message counters and a quilt click counter. Two
 * BedItemFinish messages swap the garbage bag for _itemPos and then show _moveItem1. Each
 * BedMoveItemFinish reveals the next _items entry; the first also shows _moveItem2, and the second
 * shows a finger hint. Two clicks on the clean quilt play Step1 and then Step2, after which this
 * object hides itself and dispatches BedCleanFinish.
 */
using UnityEngine;

public class RoomBedCleanCtrl : MonoBehaviour {
    [SerializeField] private GameObject _itemPos;           //垃圾出现的地方，播完特效后这才显示出来
    [SerializeField] private GameObject _garbageBox;        //垃圾袋
    [SerializeField] private GameObject _moveItem1;         //第一个可拖动的床垫
    [SerializeField] private GameObject _moveItem2;         //第二个拖动的床垫
    [SerializeField] private GameObject[] _items;           //床垫数组，相当于床垫往上铺过去，整张床就换好了旧的
    private int _bedItemCount;    //床垫上的垃圾数量
    private int _itemCount;       //被子相关物品移除数量
    private int _quiltCount;      //被子撤下数量

    private void Awake() { 
        MessageCenter.AddMsgListener("BedItemFinish", OnBedItemFinish);
        MessageCenter.AddMsgListener("BedMoveItemFinish", OnBedMoveItemFinish);
    }

    private void OnDestroy() {
        MessageCenter.RemoveMsgListener("BedItemFinish", OnBedItemFinish);
        MessageCenter.RemoveMsgListener("BedMoveItemFinish", OnBedMoveItemFinish);
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(mousePos);
            if (col != null) {
                if (col.gameObject.name == "干净被子") {
                    Singleton<AudioManager>.Instance.PlayEffect("叠衣服3", false);
                    // The count is capped at 2: the first click plays Step1, the second plays
                    // Step2, and later clicks only play the sound.
                    if (_quiltCount < 2) {
                        _quiltCount++;
                        var quiltBone = col.gameObject.GetComponent<DragonBones.UnityArmatureComponent>();
                        quiltBone.animation.Play("Step" + _quiltCount, 1);
                        // Completion is keyed off the animation just started, which is Step2 only
                        // on the second click.
                        if (quiltBone.animation.lastAnimationName == "Step2") {
                            Singleton<Finger_Tips>.Instance.CloseFinger();
                            Debug.Log("完成收拾床铺步骤");
                            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () => {
                                // Deactivating the object stops Update from taking more clicks.
                                // SetActive(false) does not call OnDestroy, so the message
                                // listeners stay registered.
                                gameObject.SetActive(false);
                                MessageCenter.DispatchMessage("BedCleanFinish");
                            });
                        }
                    }
                }
            }
        }
    }

    //床上面的垃圾都清理掉了
    private void OnBedItemFinish(MessageEntity msgEntity) {
        _bedItemCount++;
        // This runs when the count reaches 2, meaning both pieces of bed garbage have been
        // cleared.
        if (_bedItemCount >= 2) {
            _garbageBox.SetActive(false);
            _itemPos.SetActive(true);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () => {
                _moveItem1.SetActive(true);
            });
        }
    }

    //床垫迁移相关物品
    private void OnBedMoveItemFinish(MessageEntity msgEntity) {
        if (_itemCount == 0) {
            _moveItem2.SetActive(true);
        }
        // Uses the count before it is incremented: the first message shows _items[0] and the
        // second _items[1]. _items must have an entry for each message received.
        _items[_itemCount].SetActive(true);
        _itemCount++;
        if (_itemCount >= 2) {
            Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(-3, -2.5f));
        }
    }
}
