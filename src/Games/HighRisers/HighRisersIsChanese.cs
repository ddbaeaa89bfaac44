/*
 * Sets three hint sprites from the localization table at start and keeps only the objects for the
 * current language. The matching set is activated and the other set is destroyed.
 */
using UnityEngine;

public class HighRisersIsChanese : MonoBehaviour
{
    private bool _isChinese;

    [SerializeField]
    private GameObject[] _chanese;

    [SerializeField]
    private GameObject[] _english;

    public SpriteRenderer[] images;

    private void Awake()
    {
        
    }

    void Start()
    {
        _isChinese = LanguageLocalization.IsChinese;


        // images needs at least three entries; the keys must match entries in the localization
        // table.
        images[0].sprite = LanguageLocalization.GetSprite("避开镂空");
        images[1].sprite = LanguageLocalization.GetSprite("点击");
        images[2].sprite = LanguageLocalization.GetSprite("多点击");
        
        if (_isChinese)
        {
            for (int i = 0; i < _chanese.Length; i++)
            {
                _chanese[i].SetActive(true);
            }
            for (int i = 0; i < _english.Length; i++)
            {
                // Destroy runs at the end of the frame; the Chinese objects below are removed at
                // once with DestroyImmediate instead.
                Destroy(_english[i]);
            }
        }
        else
        {
            for (int i = 0; i < _chanese.Length; i++)
            {
                DestroyImmediate(_chanese[i]);
            }

            for (int i = 0; i < _english.Length; i++)
            {
                _english[i].SetActive(true);
            }
        }
    }


    void Update()
    {
        
    }
}
