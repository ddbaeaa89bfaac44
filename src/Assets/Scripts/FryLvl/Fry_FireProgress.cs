/*
 * Holds the stove's flame level and shows it as a row of icons, one active icon per unit. AddFire
 * and ReduceFire step the level by one within 0 to maxFireSize, but only while Fry_Progress
 * reports IsWait; they then pass the new level to Fry_Progress and broadcast ADD_FIRE or
 * REDUCE_FIRE.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fry_FireProgress : Singleton<Fry_FireProgress>
{
    public Image[] imgs;

    private int fireSize;
    public int maxFireSize = 5;
    public int startFireSize = 3;

    // Use this for initialization
    private void Start()
    {
        fireSize = startFireSize;
        ShowFireSize();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public int GetFireSize()
    {
        return fireSize;
    }


    /// <summary>
    /// 加火
    /// </summary>
    public void AddFire()
    {
        Debug.Log("加火减火音效");
        Singleton<AudioManager>.Instance.PlayEffect("加火减火");

        // The sound plays before this check, so a click gives audio feedback even when the change
        // is refused.
        if (!Singleton<Fry_Progress>.Instance.IsWait())
        {
            return;
        }

        fireSize++;
        // Clamped at the top: with maxFireSize 5, an AddFire at level 5 leaves it at 5 but still
        // notifies Fry_Progress and broadcasts ADD_FIRE.
        fireSize = fireSize > maxFireSize ? maxFireSize : fireSize;
        ShowFireSize();

        //通知火展示变化了
        Singleton<Fry_Progress>.Instance.FireSize(fireSize);
        MessageCenter.DispatchMessage("ADD_FIRE");
    }

    /// <summary>
    /// 减火
    /// </summary>
    public void ReduceFire()
    {
        Debug.Log("加火减火音效");
        Singleton<AudioManager>.Instance.PlayEffect("加火减火");

        if (!Singleton<Fry_Progress>.Instance.IsWait())
        {
            return;
        }

        fireSize--;
        // Clamped at zero, so a ReduceFire at level 0 stays at 0 and still broadcasts REDUCE_FIRE.
        fireSize = fireSize <= 0 ? 0 : fireSize;
        ShowFireSize();
        //通知火展示变化了
        Singleton<Fry_Progress>.Instance.FireSize(fireSize);
        MessageCenter.DispatchMessage("REDUCE_FIRE");
    }

    /// <summary>
    /// 展示火的大小图标
    /// </summary>
    private void ShowFireSize()
    {
        // imgs needs at least maxFireSize entries; with fireSize 3 and maxFireSize 5, icons 0 to 2
        // are shown and icons 3 and 4 hidden.
        for (int i = 0; i < maxFireSize; i++)
        {
            if (i < fireSize)
            {
                imgs[i].gameObject.SetActive(true);
            }
            else
            {
                imgs[i].gameObject.SetActive(false);
            }
        }
    }
}
