/*
 * Loads localized sprites into three inspector-assigned images at start, then resizes every image
 * to its sprite's native size.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DodgeIsChinese : MonoBehaviour {

    [SerializeField]
    private Image[] images;

	// Use this for initialization
	void Start () {
        // The array needs at least three entries, or this indexing throws.
        images[0].sprite = LanguageLocalization.GetSprite("DG暂停");
        images[1].sprite = LanguageLocalization.GetSprite("DG游戏结束");
        images[2].sprite = LanguageLocalization.GetSprite("DG过关");
        for (int i = 0; i < images.Length; i++)
        {
            images[i].SetNativeSize();
        }



    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
