// Stand-ins for outside services the game calls:
// - CameraFilterPack_Blur_Movie: an asset-store camera effect (a renderer part), an empty component.
// - UI_ShowAd: the ad service; it shows no ad and says so.
using UnityEngine;

public class CameraFilterPack_Blur_Movie : MonoBehaviour { }

public class UI_ShowAd : MonoBehaviour
{
    public void Show(bool isReward) => Debug.Log($"[ad] Show({isReward}): no ad is shown");
    public void ShowInterval(bool isReward, int seconds) => Debug.Log($"[ad] ShowInterval({isReward}, {seconds}): no ad is shown");
}
