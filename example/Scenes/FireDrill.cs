/*
 * Lays out the two fire drill scenes. Masks builds one step per child with MaskStep, the monkey's
 * active and the deer's inactive. Each step's manager gets the back-half and mask children found
 * by name, and TheMaskMgr receives both steps in order. Evacuation builds a role container and
 * five route steps, only the first active. Each step has start, stop and end points, two exit
 * boxes of which one is tagged RightPoint, and a world-space tips canvas; all of these go to
 * RoleMoveMgr.
 */
using UnityEngine;
using static Build;

/// <summary>The fire drill room: gas masks on two children, then leading the guests out.</summary>
public static class FireDrill
{
    [Layout("佩戴面具")]
    static void Masks()
    {
        Room();
        var monkey = MaskStep("猴子", true);
        // Find looks among the step's direct children, so these names must match those MaskStep
        // gives.
        monkey.Add<TheMonkeyMaskMgr>().Set("_maskBack", monkey.transform.Find("面具后")).Set("_maskBone", monkey.transform.Find("面具"));
        var deer = MaskStep("小鹿", false);
        deer.Add<TheDeerMaskMgr>().Set("_maskBack", deer.transform.Find("面具后")).Set("_maskBone", deer.transform.Find("面具"));
        Obj("TheMaskMgr").Add<TheMaskMgr>().Set("_steps", new[] { monkey, deer });
    }

    /// <summary>A child in the middle, the mask's back half on the right; the fitted mask's straps and plug where the finger tips point.</summary>
    static GameObject MaskStep(string name, bool active)
    {
        var step = Obj(name, active: active);
        var child = Obj(name + "小朋友", -2.4f, 0, step.transform);
        child.Armature("Idle");
        var face = Obj("脸", 0, -2.4f, child.transform);
        face.Box(2, 2, true);
        var back = Obj("面具后", 5, -1.5f, step.transform);
        back.Armature("Idle");
        back.Box(2, 2);
        var mask = Obj("面具", 5, -1.5f, step.transform, active: false);
        mask.Box(2, 2);
        mask.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // The mask's Target is the child's face box.
        var move = mask.Add<TheMaskMoveCtrl>();
        move.Target = face;
        move.AudioEffect = "放置2";
        var bone = Obj("面具动画", mask.transform);
        bone.Armature("Idle");
        // The mask's animation script starts disabled.
        bone.Add<TheMaskCtrl>().enabled = false;
        foreach (var (x, y) in new[] { (-1.6f, -0.3f), (1.6f, -0.3f), (-0.6f, 0.4f) }) // left strap, right strap, plug
        {
            // Three boxes on one object, told apart only by offset; all start disabled.
            var col = bone.Box(1.2f, 1);
            col.offset = new Vector2(x, y);
            col.enabled = false;
        }
        return step;
    }

    [Layout("火警预警")]
    static void Evacuation()
    {
        Room(size: 7);
        var container = Obj("Roles");
        var front = Obj("大宝正面", container.transform, active: false);
        front.Armature();
        container.Add<RoleContainerMgr>().Set("_daBaoFront", front);
        foreach (var n in new[] { "大宝", "游客1", "游客2" })
        {
            var role = Obj(n, container.transform);
            role.Armature("Idle");
            role.Add<RoleMoveCtrl>();
        }

        bool[] rightUp = { true, false, false, true, false };
        var steps = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            var step = steps[i] = Obj("Step" + (i + 1), active: i == 0);
            float y = i == 1 || i == 2 ? 4 : -4; // steps 2 and 3 come from above (facing down)
            Obj("StartPoint", -12, y, step.transform);
            Obj("StopPoint", 4, 0, step.transform);
            // The end point follows rightUp: steps 1 and 4 end at the upper exit (10, 4), the
            // others at the lower one (10, -4).
            Obj("EndPoint", 10, rightUp[i] ? 4 : -4, step.transform);
            var up = Obj("出口上", 10, 4, step.transform);
            var down = Obj("出口下", 10, -4, step.transform);
            up.Box(2, 2);
            down.Box(2, 2);
            (rightUp[i] ? up : down).tag = "RightPoint";
            if (i == 1 || i == 3)
            {
                // Extra guests in steps 2 and 4 stand at y = -y / 2: step 2 (y 4) gives -2 and
                // step 4 (y -4) gives 2.
                var guest = Obj("AddRole", -6, -y / 2, step.transform);
                guest.Armature("Idle");
            }
            Obj("提示牌", 10, 6.2f, step.transform).Add<TipsBoardCtrl>();

            var canvas = Canvas("提示", RenderMode.WorldSpace);
            canvas.transform.SetParent(step.transform, false);
            var arrows = Obj("箭头", canvas.transform);
            var a1 = Image("箭头1", arrows.transform, 8, 4, 1, 1);
            var a2 = Image("箭头2", arrows.transform, 8, -4, 1, 1);
            a1.transform.localScale = a2.transform.localScale = Vector3.one * 0.8f;
            // The wrong mark sits on the exit that is not the right one, the same exit SelectTips
            // gets as Col.
            var wrong = Image("错误", canvas.transform, 10, rightUp[i] ? -4 : 4, 2, 2, active: false);
            var tips = canvas.Add<SelectTips>().Set("_go1", a1).Set("_go2", a2).Set("_go3", wrong);
            tips.Col = rightUp[i] ? down : up;
        }

        var mask = Obj("遮罩");
        // A black mask at alpha 0 with sort order 100.
        mask.Sprite(100).color = new Color(0, 0, 0, 0);
        var start = Obj("开场动画");
        start.Armature();
        Obj("爱心").Add<ParticleSystem>().playOnAwake = false;
        Obj("RoleMoveMgr").Add<RoleMoveMgr>()
            .Set("_roleContainer", container).Set("_stepArr", steps).Set("_mask", mask).Set("_startAnim", start);
    }
}
