/*
 * Localizes the sushi game UI at start. Each Text gets the string keyed by its GameObject's name,
 * two images get sprites by key, and the objects for the current language are activated.
 */
using UnityEngine;
using UnityEngine.UI;

public class SushiIsChinese : MonoBehaviour
{
    public Text[] texts;

    [SerializeField]
    private Image[] images;

    [SerializeField]
    private GameObject[] _chanese;

    [SerializeField]
    private GameObject[] _english;

    private bool _isChinese = true;

    private void Start()
    {
        _isChinese = LanguageLocalization.IsChinese;

        for (int i = 0; i < texts.Length; i++)
        {
            // The object name is the lookup key, so renaming a Text object changes which string it
            // shows.
            texts[i].text = LanguageLocalization.GetLanguage(texts[i].gameObject.name);
        }

        images[0].sprite = LanguageLocalization.GetSprite("Sushi游戏结束");
        images[1].sprite = LanguageLocalization.GetSprite("Sushi恭喜通关");

        // The objects for the other language are left untouched, not destroyed.
        if (_isChinese)
        {
            for (int i = 0; i < _chanese.Length; i++)
            {
                _chanese[i].SetActive(true);
            }

        }
        else
        {
            for (int i = 0; i < _english.Length; i++)
            {
                _english[i].SetActive(true);
            }


        }
    }

    private void Update()
    {
        
    }
}
