/*
 * Owns the dodge-game arena. It spawns one level prefab as its own child and destroys levels. It
 * also slides the two door objects shut (x at ±8.5) or open (±18.5), and forwards victory and
 * continue calls to the current level and its Player. Instance is set in Awake so the UI script
 * can reach it.
 */
using DG.Tweening;
using UnityEngine;

public class DodgeManager : MonoBehaviour
{
    public static DodgeManager Instance;
    [SerializeField]
    private GameObject[] _levels;
    [SerializeField]
    private GameObject[] _door;
    private GameObject _level;
    private void Awake()
    {
        Instance = this;
    }

    void Start () {
        Singleton<AudioManager>.Instance.PlayBGM("BGM_2");

	}

    public void CreateLevels(int index)
    {
        DesLevel();
        Debug.Log(index);
        GameObject level;
        // Indices 1 and 8 share prefab _levels[1], told apart by species 1 or 2; every other index
        // picks _levels[index] directly.
        if (index == 8 || index == 1)
        {
             level = Instantiate(_levels[1]);
            if (index == 1)
            {
                level.GetComponent<DodgeGameLevel2>().SetSpecies(1);
            }
            else
            {
                level.GetComponent<DodgeGameLevel2>().SetSpecies(2);
            }
        }
        else
        {
             level = Instantiate(_levels[index]);
        }
        
        _level = level;
        level.transform.parent = transform;
        
    }

    public void ClearLevel()
    {
        Time.timeScale = 1;
        _door[0].transform.DOMoveX(-18.5f, 0.5f);
        _door[1].transform.DOMoveX(18.5f, 0.5f);
        DesLevel();
    }

    public void DesLevel()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // walks the children.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public void MoveDoor()
    {
        Singleton<AudioManager>.Instance.PlayEffect("door");
        _door[0].transform.DOMoveX(-8.5f, 0.5f);
        _door[1].transform.DOMoveX(8.5f, 0.5f);
    }

    public void VictoryManager()
    {
        //胜利处理
        transform.GetChild(0).GetComponent<DodgeGameLevel>().Victory();
    }

    public DodgeGamePlayer SetPlayerContinue()
    {
        DodgeGamePlayer player = _level.transform.Find("Player").GetComponent<DodgeGamePlayer>();
        player.SetPlayerContinue();
        return player;
    }


}
