/*
 * Shows the first-run tutorial for the sliding puzzle. When the runHuarongdao preference is
 * absent, it highlights the first destination and shows direction arrows around it; otherwise it
 * hides all hints at once. CloseTips turns everything off and writes the preference so later runs
 * skip the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class HuarongdaoTips : Singleton<HuarongdaoTips> {

    /// <summary>
    /// 华容道的文本框提示
    /// </summary>
    public Text textTips;
    /// <summary>
    /// 当前是否第一次运行
    /// </summary>
    public bool firstRun = false;
    /// <summary>
    /// 所有目的地的位置
    /// </summary>
    public GameObject[] objDests;
    /// <summary>
    /// 当前提示位置的索引
    /// </summary>
    int curIndex = 0;

	// Use this for initialization
	void Start ()
    {
        bool isFirstRun = true;
        
        Debug.Log("检测是否第一次运行华容道");

        if(PlayerPrefs.HasKey("runHuarongdao"))
        {
            Debug.Log("并不是第一次运行，关闭提示脚本");
            // CloseTips below resets firstRun to false whatever this sets.
            if(PlayerPrefs.GetString("runHuarongdao") == "true")           
                isFirstRun = false;

            firstRun = isFirstRun;
            CloseTips();
        }
        else
        {
            Debug.Log("是第一次运行，启动教学");
            Debug.Log("拖动寿司上下左右移动");

            firstRun = true;
            Singleton<LightPos>.Instance.Show(objDests[curIndex].transform.position);

            // The arrows sit 5.4 units to the left and right of the target on x; the Vector2
            // converts to a Vector3 with z 0.
            Vector3 offs1 = new Vector2(-5.40f, 0f);
            Vector3 offs2 = new Vector2(5.40f, 0f);
            Singleton<TipsDirection>.Instance.Show(objDests[curIndex].transform.position + offs1, objDests[curIndex].transform.position + offs2);        
        }
       
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 关闭提示
    /// </summary>
    public void CloseTips()
    {
        Singleton<LightPos>.Instance.Close();
        Singleton<TipsFinger>.Instance.Close();
        Singleton<TipsDirection>.Instance.Close();

        textTips.enabled = false;

        firstRun = false;
        PlayerPrefs.SetString("runHuarongdao", "true");
    }
}
