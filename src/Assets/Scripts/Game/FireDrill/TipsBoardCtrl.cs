using UnityEngine;
using DG.Tweening;

public class TipsBoardCtrl : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		
	}

    private void OnDestroy()
    {

    }

    private void Start()
    {
        // Eight yoyo loops give four shrink-and-return pulses, ending at the starting scale.
        transform.DOScale(0.9f, 0.6f).SetLoops(8, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update () {

    }

}
