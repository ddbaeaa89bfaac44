using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTests
{
    [Fact]
    public void A_message_dispatched_through_MessageCenter_reaches_a_listener_of_the_game()
    {
        new Play("SceneLoading");
        var mgr = new GameObject("FindItemUIMgr").AddComponent<FindItemUIMgr>();
        var img = new GameObject("听筒").AddComponent<Image>();
        var other = new GameObject("按键").AddComponent<Image>();
        img.color = other.color = Color.black;
        mgr.Set("_imgs", new[] { img, other });

        MessageCenter.DispatchMessage("GetItem", new MessageEntity("听筒(Clone)"));

        Assert.Equal(Color.white, img.color);
        Assert.Equal(Color.black, other.color);
    }
}
