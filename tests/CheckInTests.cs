using DragonBones;
using UnityEngine;
using Xunit;

public class CheckInTests
{
    // the ID card held out, the rooms (and after them the room cards) left to right, the card slot
    const string IdCard = "click -2.8 -0.7", Slot = "click 6 -3";
    static readonly string[] At = { "click 2 1.5", "click 4.5 1.5", "click 7 1.5" };

    /// <summary>
    /// The ID card is clicked at 4.5 s; 5 s later the room screen is open.
    /// </summary>
    static Play Arrive() => new Play("办理登记").Do("wait 4.5", IdCard, "wait 5");

    /// <summary>One guest from the open room screen: a room, a room card, the card handed over, until the next guest holds out the ID card.</summary>
    static string[] Guest(int room, int card) => new[] { At[room], "wait 3", At[card], "wait 3.5", Slot, "wait 12", IdCard, "wait 5" };

    [Fact]
    public void Three_guests_check_in_one_trying_a_taken_room_and_the_level_ends()
    {
        // The first guest takes room 0, the second tries room 0 again and is refused, then takes
        // room 1; the third takes room 2.
        var play = Arrive().Do(Guest(0, 1)).Do(At[0]).Do(Guest(1, 2)).Do(At[2], "wait 3", At[0], "wait 3.5", Slot, "wait 8");

        Assert.Contains("[sound] 这个房间已经有人入住了", play.Log);
        Assert.Contains("完成办理入住", play.Log);
        Assert.True(GameObject.Find("彩带").GetComponent<ParticleSystem>().isPlaying);
        // Confetti plays at once, but the game-over message only comes 3 s later.
        Assert.DoesNotContain("PLAY_GAMEOVER_ANIM", play.Log);
        play.Do("wait 3");
        Assert.Contains("[message] PLAY_GAMEOVER_ANIM", play.Log);
    }

    [Fact]
    public void A_taken_room_is_refused_and_changes_nothing_then_a_free_room_is_taken()
    {
        var play = Arrive().Do(Guest(0, 0));
        Transform room1 = GameObject.Find("Room1").transform.Find("入住客人"), room2 = GameObject.Find("Room2").transform.Find("入住客人");
        // Only output from the refused click is checked below.
        play.Clear();

        play.Do(At[0], "wait 2");

        Assert.Contains("[sound] 这个房间已经有人入住了", play.Log);
        Assert.Contains("[sound] 选择错误", play.Log);
        Assert.DoesNotContain("[sound] Click", play.Log);
        Assert.Equal(1, room1.childCount);
        Assert.Equal(0, room2.childCount);
        Assert.True(room2.gameObject.activeInHierarchy);
        // A refused room prints no card.
        Assert.Null(GameObject.Find("房卡普通"));

        play.Do(At[1], "wait 3");
        Assert.Contains("[sound] Click", play.Log);
        Assert.Equal(1, room2.childCount);
        // The taken room's guest holder is filled and then hidden.
        Assert.False(room2.gameObject.activeInHierarchy);
        Assert.NotNull(GameObject.Find("房卡普通"));
    }

    [Fact]
    public void The_card_slot_does_nothing_before_a_card_is_printed_nor_while_and_after_it_is_handed_over()
    {
        // the slot tapped first, then the card tapped again as it flies off, then the slot when the next guest stands there
        var play = new Play("办理登记").Do("wait 4.5", Slot, IdCard, "wait 5", At[0], "wait 3", At[1], "wait 3.5", Slot, "click 5 -3", "wait 12", Slot, "wait 4");

        // The stray taps must put no exception text in the output, and the second guest still
        // arrives.
        Assert.DoesNotContain("Exception", play.Log);
        Assert.NotNull(GameObject.Find("客人2(Clone)"));
    }

    [Theory]
    [InlineData(0, "房卡普通", "PrintRegular")]
    [InlineData(1, "房卡猴子", "PrintMonkey")]
    [InlineData(2, "房卡胡萝卜", "PrintCarrot")]
    public void The_card_printed_is_the_card_clicked(int card, string name, string print)
    {
        var play = Arrive().Do(At[0], "wait 3", At[card], "wait 3.5");

        Assert.Equal(print, GameObject.Find("打印机").GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        play.Do(Slot, "wait 0.1");
        // Exactly one card is handed over, and it is the one that was clicked.
        var handed = Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("房卡") && t.name.EndsWith("(Clone)"));
        Assert.Equal(name + "(Clone)", handed.name);
    }
}
