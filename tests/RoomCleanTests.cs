/*
 * Plays the room-cleaning scene (客房清洁) with canned click and drag sequences. It checks that
 * dragged items return when dropped off their targets, and that CutFood counts stroke length and
 * advances phases. One test listens on MessageCenter for FINISH_STEP to see which step keys are
 * reported, in order. Count and At read the log and the live scene after each batch of commands.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RoomCleanTests
{
    // the quilt step: both rubbish items onto the bag, both mattresses onto their places, the clean quilt twice
    static readonly string[] Rubbish = { "click -3 1.5", "wait 1.5", "drag -4 2 4 -2", "wait 1", "drag -1.5 2 4 -2", "wait 2" };
    /// <summary>
    /// Both drags start at (4, -2.5): the second mattress appears at that spot only once the first
    /// has been placed.
    /// </summary>
    static readonly string[] Mattresses = { "drag 4 -2.5 -2 1.5", "wait 1", "drag 4 -2.5 -2 -0.5", "wait 1" };
    /// <summary>
    /// The quilt spot at (-3, -2.5) is clicked twice, with a wait between the clicks.
    /// </summary>
    static readonly string[] Quilt = { "click -3 -2.5", "wait 1", "click -3 -2.5", "wait 3" };
    /// <summary>
    /// A stroke back and forth along y = 0.8, 2.65 units each way, between x 2.15 and -0.5.
    /// </summary>
    static readonly string[] Wipe = { "drag 2.15 0.8 -0.5 0.8", "drag -0.5 0.8 2.15 0.8", "wait 1.5" };

    /// <summary>
    /// Regex.Escape makes the line match literally, so brackets such as those in "[sound]" are not
    /// read as a character class.
    /// </summary>
    static int Count(string log, string line) => Regex.Matches(log, Regex.Escape(line)).Count;
    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    [Fact]
    public void Room_cleaning_plays_from_the_three_signs_to_the_game_over()
    {
        var play = new Play("客房清洁").Do("wait 1", "click 5 3", "wait 1");
        Assert.DoesNotContain("[sound]", play.Log);

        play.Do(Rubbish).Do(Mattresses).Do(Quilt).Do("click -3 1.5", "wait 1.5");
        Assert.Equal(1, Count(play.Log, "[sound] 帮忙更换被子和枕头"));
        Assert.True(GameObject.Find("干净的床").activeSelf);
        // After the bed is done, the camera's orthographic size is 5.2.
        Assert.Equal(5.2f, Camera.main.orthographicSize, 3);

        // The wipe is done twice; the cleaning is still not finished until the vacuum step after
        // it.
        play.Do("click 3 -0.5", "wait 1.5").Do(Wipe).Do(Wipe);
        Assert.DoesNotContain("完成清洁客房", play.Log);
        play.Do("click -0.5 -3", "wait 1.5", "drag -3 -2.5 2 -2.5", "wait 1.5", "drag 3 -2.5 -2 -2.5", "wait 1.5");
        Assert.Contains("完成清洁客房", play.Log);
        Assert.DoesNotContain("PLAY_GAMEOVER_ANIM", play.Log);
        // The game-over message arrives within 2 s of the completion line, not at once.
        play.Do("wait 2");
        Assert.Contains("[message] PLAY_GAMEOVER_ANIM", play.Log);
    }

    [Fact]
    public void A_dragged_item_dropped_off_its_target_goes_back_and_can_be_dragged_again()
    {
        var play = new Play("客房清洁").Do("wait 1", "click -3 1.5", "wait 1.5");
        var rubbish = GameObject.Find("垃圾1");
        // (1, 0) is off the bag. At 0.1 s the item is still flying back with its collider off; by
        // 0.6 s it is at (-4, 2) with the collider on.
        play.Do("drag -4 2 1 0", "wait 0.1");
        Assert.False(rubbish.GetComponent<Collider2D>().enabled);   // not to be caught while it flies back
        play.Do("wait 0.5");
        Assert.Equal(new Vector3(-4, 2, 0), At("垃圾1"));
        Assert.True(rubbish.GetComponent<Collider2D>().enabled);

        play.Do("drag -4 2 4 -2", "wait 1.5");
        // Unity's overloaded == is true for a destroyed object even though the C# reference is not
        // null, so Assert.Null would not pass here.
        Assert.True(rubbish == null);
        Assert.Null(GameObject.Find("物品位置"));                    // one item left on the bed
        play.Do("drag -1.5 2 4 -2", "wait 2");
        Assert.NotNull(GameObject.Find("物品位置"));

        // the mattress runs MoveToTarget_Base's own drag and drop
        play.Do("drag 4 -2.5 0 -3", "wait 0.5");
        // The mattress dropped at (0, -3) returns to its start, and 床垫2 does not appear until 床垫1
        // is placed.
        Assert.Equal(new Vector3(4, -2.5f, 0), At("床垫1"));
        Assert.Null(GameObject.Find("床垫2"));
        play.Do("drag 4 -2.5 -2 1.5", "wait 1");
        Assert.NotNull(GameObject.Find("床垫2"));
        Assert.NotNull(GameObject.Find("新床垫"));
    }

    [Fact]
    public void CutFood_counts_length_only_within_range_and_direction_and_advances_a_phase_on_complete()
    {
        var keys = new List<string>();
        // Collects each FINISH_STEP key in the order sent, so the test can check which steps
        // reported finishing.
        MessageHandler finish = e => keys.Add(e.Key);
        MessageCenter.AddMsgListener("FINISH_STEP", finish);
        try
        {
            var play = new Play("客房清洁").Do("wait 1", "click 3 -0.5", "wait 1.5");
            play.Do("drag 2.15 0.8 -6 0.8");                            // 8 moved, under 3 within range
            Assert.DoesNotContain("切完", play.Log);
            // Against the previous stroke, this one adds 3 more units within range, which
            // completes the cut and logs "切完" once.
            play.Do("drag -6 0.8 2.15 0.8", "wait 0.5");                 // 3 more within range: cut through
            Assert.Equal(1, Count(play.Log, "切完"));
            Assert.DoesNotContain("curPhase", play.Log);                 // the cut-over animation still plays
            play.Do("wait 0.6");
            // 0.6 s later the phase becomes 1 and the tool is placed back at the start of the next
            // stroke.
            Assert.Contains("curPhase===1", play.Log);
            Assert.Equal(new Vector3(2.15f, 0.8f, 0), At("抹布"));       // the tool back at the next phase's place
            play.Do(Wipe);
            // Only this step's key has been sent so far; the earlier cut itself sends none.
            Assert.Equal(new[] { "擦水渍" }, keys);
            Assert.Null(GameObject.Find("抹布"));

            play.Clear();
            play.Do("click -0.5 -3", "wait 1.5", "drag -3 -2.5 -7 -2.5");   // against the direction: the tool stays
            Assert.DoesNotContain("切完", play.Log);
            Assert.Equal(new Vector3(-3, -2.5f, 0), At("吸尘器"));
            // The vacuum goes right from -3 to 2 and back left from 3 to -2; it reports the second
            // key, 吸尘.
            play.Do("drag -3 -2.5 2 -2.5", "wait 1.5", "drag 3 -2.5 -2 -2.5", "wait 1.5");
            Assert.Equal(new[] { "擦水渍", "吸尘" }, keys);
        }
        finally { MessageCenter.RemoveMsgListener("FINISH_STEP", finish); }
    }
}
