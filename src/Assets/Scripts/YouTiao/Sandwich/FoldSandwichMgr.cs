/*
 * Singleton that orders the folding stage. Awake places each piece's objMain at a random, distinct
 * point taken from listPoses. index marks the piece to place next. "SIGN_FOOD", sent in Start and
 * after each NextFood, lets pieces ask IsRight whether they are current. Touching the current
 * piece shows a hint at its objSet. After the last piece is placed, "FINISH_STEP" with key
 * "Lv3FoldSandwich" is sent.
 */
using System.Collections.Generic;
using UnityEngine;

// 折叠三明治 场景管理器
public class FoldSandwichMgr : Singleton<FoldSandwichMgr>
{
    // 折叠食物
    public FoldSandwichData[] objFoods;

    // 存储可点击的点
    public List<Vector2> listPoses;

    /// <summary>
    /// Position in objFoods of the piece the player must place next.
    /// </summary>
    int index;

    private void Awake()
    {
        MessageCenter.AddMsgListener("TOUCH_SANDWICH_FOOD", OnTouchSandwichFood);

        // 设定 折叠物体 的位置，随机
        for(int i=0;i<objFoods.Length;i++)
        {
            // Each used point is removed, so no two pieces share a spot. listPoses needs at least
            // as many entries as objFoods.
            int randomIndex = Random.Range(0, listPoses.Count);
            objFoods[i].objMain.transform.position = listPoses[randomIndex];
            listPoses.RemoveAt(randomIndex);
        }
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("TOUCH_SANDWICH_FOOD", OnTouchSandwichFood);
    }
    
    void Start()
    {
        MessageCenter.DispatchMessage("SIGN_FOOD", null);
    }

    void Update()
    {
    }

    
    //////////////////////////////////////////////////////////////////////////
    // 消息
    private void OnTouchSandwichFood(MessageEntity msgEntity)
    {
        GameObject go = msgEntity.Value[0] as GameObject;
        // A touch on any piece other than the current one shows no hint.
        if(go == objFoods[index].objMain)
        {
            Singleton<Tips_Touch>.Instance.ShowClick(objFoods[index].objSet.transform.position);
        }
    }


    //////////////////////////////////////////////////////////////////////////
    // 方法

    public GameObject IsRight(GameObject obj)
    {
        // Returns the target point only for the current piece. FoldSandwichFood uses this both for
        // marking and as its drop target.
        if (obj == objFoods[index].objMain)
            return objFoods[index].objSet;
        return null;
    }

    // 该阶段 下一个玩家需要操作的物体
    public void NextFood()
    {
        // With 3 pieces, the first two calls resend "SIGN_FOOD" and the third sends "FINISH_STEP".
        index += 1;
        if (index >= objFoods.Length)
        {
            MessageCenter.DispatchMessage("FINISH_STEP", new MessageEntity("Lv3FoldSandwich"));
        }
        else
        {
            MessageCenter.DispatchMessage("SIGN_FOOD", null);
        }
    }

}
