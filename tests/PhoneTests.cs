/*
 * Covers the torch search for phone parts (寻找零件) and the scene where the phone is assembled and
 * dialled (拼装电话). The helpers turn world positions into host command strings with the invariant
 * culture, so decimals are written with '.' on any machine. Light works out where to drop the
 * torch handle, Key maps a digit to its click position, and Color reads an Image colour used as
 * the visible state of parts and digits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhoneTests
{
    static readonly string[] Parts = { "听筒", "按键", "电话线", "外壳" };
    // each part dragged from the right onto its place on the phone's base
    static readonly string[] Assemble = { "drag 5 0 -3 2.5", "wait 1", "drag 5 0 -3 0.5", "wait 1", "drag 5 0 -5.5 0.5", "wait 1", "drag 5 0 -3 -2", "wait 4" };

    /// <summary>
    /// Find sees only active objects, so this throws if the named object is gone.
    /// </summary>
    static Vector3 Pos(string name) => GameObject.Find(name).transform.position;
    static string F(float v) => v.ToString(System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>Drags the torch by its handle so that its light circle stops at the point.</summary>
    static string Light(Vector3 p)
    {
        // The handle is moved by the offset from the light circle to the target. For example,
        // handle (0, 0), circle (1, 2) and target (3, 3) give a drop at (2, 1), which brings the
        // circle to (3, 3) if it moves with the handle.
        Vector3 from = Pos("手电筒"), to = p - Pos("光圈") + from;
        return $"drag {F(from.x)} {F(from.y)} {F(to.x)} {F(to.y)}";
    }

    static string Click(Vector3 p) => $"click {F(p.x)} {F(p.y)}";

    /// <summary>Key N of the phone: 1-9 in three rows from the top left, 0 under the 8.</summary>
    static string Key(int n)
    {
        // Digits 1-9 become indexes 0-8 and 0 becomes 10. Index 10 lands in column 10 % 3 = 1 and
        // row 10 / 3 = 3, so it sits under the 8.
        int i = n == 0 ? 10 : n - 1;
        // i / 3 is integer division, so the rows fall 1 unit apart. Key(5) has i = 4, which gives
        // (-3, 0.5), and Key(0) gives (-3, -1.5).
        return $"click {F(-4.5f + 1.5f * (i % 3))} {F(1.5f - i / 3)}";
    }

    static Color Color(string name) => GameObject.Find(name).GetComponent<Image>().color;

    [Fact]
    public void The_four_parts_found_with_the_torch_lead_through_the_loading_screen_to_the_assembly()
    {
        var play = new Play("寻找零件").Do("wait 0.5");
        // Each part's clone position, taken once before any pickup, in Parts order.
        var at = Parts.Select(p => Pos(p + "(Clone)")).ToArray();
        Assert.Equal(4, at.Distinct().Count());
        // Every clone must sit on a 3×3 grid with x in -6, 0, 6 and y in 3, 0, -3, and no two
        // clones may share a point.
        Assert.All(at, p => Assert.Contains(p, Enumerable.Range(0, 9).Select(i => new Vector3(-6 + 6 * (i % 3), 3 - 3 * (i / 3)))));
        for (int i = 0; i < 4; i++)
        {
            // A part's Image stays black until its clone is picked up and turns white afterwards.
            Assert.Equal(UnityEngine.Color.black, Color(Parts[i]));
            play.Do(Light(at[i]), Click(at[i]), "wait 1");
            Assert.Null(GameObject.Find(Parts[i] + "(Clone)"));
            Assert.Equal(UnityEngine.Color.white, Color(Parts[i]));
        }
        Assert.Contains("完成找零件", play.Log);
        // Nothing loads 0.8 s after completion. By 3 s later, the loading scene and the assembly
        // scene are logged on consecutive lines; "\r" is removed because AppendLine may end lines
        // with "\r\n".
        play.Do("wait 0.8");
        Assert.DoesNotContain("[scene] SceneLoading", play.Log);
        play.Do("wait 3");
        Assert.Contains("[scene] SceneLoading\n[scene] 拼装电话", play.Log.Replace("\r", ""));
    }

    [Fact]
    public void A_part_is_taken_only_when_the_torch_circle_is_within_0_6_of_it()
    {
        var play = new Play("寻找零件").Do("wait 0.5");
        Vector3 part = Pos("听筒(Clone)");
        play.Do(Click(part), "wait 1");                          // in the dark
        // Here the circle is 0.7 away, which is beyond 0.6, so no Finger_Tips appears and the part
        // stays. At 0.5 away, below, Finger_Tips appears on the part.
        play.Do(Light(part + new Vector3(0.7f, 0)), Click(part), "wait 1");
        Assert.Null(GameObject.Find("Finger_Tips"));
        Assert.NotNull(GameObject.Find("听筒(Clone)"));
        play.Do(Light(part + new Vector3(0.5f, 0)));
        Assert.Equal(part, Pos("Finger_Tips"));
        play.Do(Click(part), "wait 1");
        Assert.Null(GameObject.Find("听筒(Clone)"));
        // Three clicks were made on this part but only one pickup sound is logged: the dark click
        // and the out-of-range click play none.
        Assert.Single(play.Log.Split('\n'), l => l.Trim() == "[sound] 点击音效3");
        play.Do(Click(Pos("按键(Clone)")), "wait 1");           // after a pickup, a part the circle is not over stays
        Assert.NotNull(GameObject.Find("按键(Clone)"));
    }

    [Fact]
    public void The_phone_is_put_together_part_by_part_then_dialled()
    {
        // Dropping the handset at (2, -3), off its place, sends it back to (5, 0), and the keypad
        // part stays absent.
        var play = new Play("拼装电话").Do("drag 5 0 2 -3", "wait 0.5");
        Assert.Equal(new Vector3(5, 0), Pos("听筒"));            // dropped off its place: back
        Assert.Null(GameObject.Find("按键"));
        play.Do(Assemble);
        Assert.Equal(4, play.Log.Split('\n').Count(l => l.Trim() == "MoveToTarget_Base派生类音效"));
        Assert.Contains("完成电话拼装", play.Log);
        Assert.Null(GameObject.Find("电话底座"));
        // Key 5 is not one of the digits checked below. Keys 6 and 0 turn their digit images cyan,
        // digit 1 stays white, and the finish line is logged.
        play.Do(Key(5), Key(6), Key(0));
        Assert.Equal(new[] { UnityEngine.Color.cyan, UnityEngine.Color.cyan, UnityEngine.Color.white }, new[] { Color("6"), Color("0"), Color("1") });
        Assert.Contains("完成拨打电话", play.Log);
        play.Do("wait 2.1");
        Assert.Contains("[message] PLAY_GAMEOVER_ANIM", play.Log);
    }

    [Fact]
    public void Only_the_next_digit_of_the_number_counts()
    {
        // 0 and 1 are pressed before the 6, so neither counts and both digit images stay white.
        var play = new Play("拼装电话").Do(Assemble).Do(Key(0), Key(1));
        Assert.Equal(UnityEngine.Color.white, Color("6"));
        Assert.Equal(UnityEngine.Color.white, Color("0"));
        // The 6 counts. The 1 that follows is not the next digit and is ignored, and the repeated
        // 6 changes nothing.
        play.Do(Key(6), Key(1), Key(6));
        Assert.Equal(UnityEngine.Color.cyan, Color("6"));
        Assert.Equal(UnityEngine.Color.white, Color("1"));
        Assert.DoesNotContain("完成拨打电话", play.Log);
        play.Do(Key(0));
        Assert.Equal(UnityEngine.Color.cyan, Color("0"));
        Assert.Contains("完成拨打电话", play.Log);
    }
}
