/*
 * Runs the sushi sliding-block levels. It loads the saved 1-based level from PlayerPrefs,
 * instantiates that level's prefab and shows a 60-second countdown, while a separate named
 * CountTimer calls TimeOut to report failure. NextLevel stops both, saves the next level, reports
 * success and counts plays to choose which ad to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
    public Text textLevel;
    public Text textTime;
    private int curLevel = 1;
    public GameObject[] prefLevels;
    private GameObject objLevel = null;
    private float curTime;
    private bool _isTime = true;
    private int curPlayTimes;

    private void Start()
    {
        // The level is 1-based and indexes prefLevels minus one; the first run stores 1.
        if (!PlayerPrefs.HasKey("huarongdaoLevel"))
        {
            PlayerPrefs.SetInt("huarongdaoLevel",1);
        }
        else
        {
            curLevel = PlayerPrefs.GetInt("huarongdaoLevel");
        }
        textLevel.text = curLevel.ToString();

        objLevel =  Instantiate(prefLevels[curLevel - 1]);
        objLevel.GetComponent<Canvas>().worldCamera = Camera.main;
        curTime = 60;
        // This timer fires TimeOut after 60 s on its own; curTime only drives the clock text.
        Singleton<CountTimer>.Instance.AddTimer("总时间",60f,TimeOut);
        if (!PlayerPrefs.HasKey("playHuarongdaoTimes"))
        {
            PlayerPrefs.SetInt("playHuarongdaoTimes",0);
            curPlayTimes = 0;
        }
        else
        {
            curPlayTimes = PlayerPrefs.GetInt("playHuarongdaoTimes");
            
        }
        Debug.Log("华容道游玩次数为"+curPlayTimes);
        Singleton<AudioManager>.Instance.PlayBGM("小游戏BGM");
    }

    private void Update()
    {
        if (_isTime==false)
        {
            return;
        }
        curTime -=  Time.deltaTime;
      
        if (curTime <= 0)
        {
            curTime = 0;
        }
        
        // Example: curTime 59.7 gives min 0 and sec 59, then minTen 0, min 0, secTen 5 and sec 9,
        // which shows "00:59". The clamp keeps the clock at "00:00".
        int min = (int)(curTime / 60);
        int minTen = min / 10;
        int sec = (int)(curTime - min * 60);
        int secTen = sec / 10;
        min = min - minTen * 10;
        sec = sec - secTen * 10;
        
        textTime.text = minTen.ToString() + min.ToString()  
                                          +":"
                                          +secTen.ToString()  
                                          +sec.ToString() ;
        
        
    }

    public void TimeOut()
    {
        if (HuarongdaoTips.Instance != null && HuarongdaoTips.Instance.firstRun)
        {
            Debug.Log("需要注意移开所有的障碍物哦");

            HuarongdaoTips.Instance.CloseTips();
        }
        SmallGameUI.Instance.Fail();
    }

    public void NextLevel()
    {
        _isTime = false;
        Singleton<CountTimer>.Instance.RemoveTimer("总时间");
        curLevel++;
     
        // After the last prefab, the saved level wraps back to 1 and success is shown without
        // counting a play.
        if (curLevel > prefLevels.Length)
        {
            Debug.Log("关卡已经全部通关");
            PlayerPrefs.SetInt("huarongdaoLevel",1);
            SmallGameUI.Instance.Success();

            return;
        }
        
        PlayerPrefs.SetInt("huarongdaoLevel",curLevel);
        SmallGameUI.Instance.Success();
        RecordPlayTimes();
    }

    public void RecordPlayTimes()
    {
        curPlayTimes++;
        PlayerPrefs.SetInt("playHuarongdaoTimes",curPlayTimes);
        // The first counted play shows no ad. From the second on, even counts call Show(false) and
        // odd counts call Show(true).
        if (curPlayTimes > 1)
        {
            if (curPlayTimes % 2 == 0)
            {
                Singleton<UI_ShowAd>.Instance.Show(false);
            }
            else
            {
                Singleton<UI_ShowAd>.Instance.Show(true);
            }
        }
    }



    
}
