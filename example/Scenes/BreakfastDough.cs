/*
 * Lays out the four dough-stick scenes, each a method tagged with Layout and a scene name. Grab
 * makes a draggable Common_Item, and Ingredient turns one into a prefab aimed at objects tagged
 * Bowl, the tag that Bowl sets. Tool and Phase wrap CutStep and CutPhase for the cutting steps.
 * Knead and CutPress build their steps as objects, then hand them, inactive or as prefabs, to
 * their managers through Set. Fry reuses the sandwich scene's Stove with two fry phases.
 */
using UnityEngine;
using static Build;

/// <summary>The breakfast room's dough sticks (油条): straining the eggs, kneading, cutting and pressing, frying.</summary>
public static class BreakfastDough
{
    /// <summary>A Common_Item touched on itself, on any layer, meeting objects tagged hitTag; a kinematic body so it meets triggers.</summary>
    static T Grab<T>(string name, float x, float y, string hitTag = null, float w = 1.5f, float h = 1.5f) where T : Common_Item
    {
        var go = Obj(name, x, y);
        go.Sprite(5);
        go.Box(w, h, true);
        go.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var item = go.Add<T>();
        item.objTouch = go;
        // -1 has every bit set, so all layers match.
        item.mask = -1;
        item.hitTag = hitTag;
        return item;
    }

    /// <summary>A thing put into the bowl: it plays BoneAnim there, the bowl plays TargetBoneAnim, then the next one comes.</summary>
    static GameObject Ingredient(string name, string anim, string bowlAnim, string audio = null)
    {
        // Every ingredient starts at (-5, 0) and looks for objects tagged Bowl.
        var item = Grab<FoodMake_Item>(name, -5, 0, "Bowl");
        item.gameObject.Armature();
        item.StartMessage = "Play_Bone_Anim";
        item.TargetBoneAnim = bowlAnim;
        item.DoneMessage = "Next_Item";
        item.BoneAnim = anim;
        item.DelayTime = 1.5f;
        item.IsShowTip = true;
        item.IsDestroy = true;
        item.pullPos = new Vector3(0, 1.5f);
        if (audio != null) item.audioName = audio;
        return Prefab(item.gameObject);
    }

    static GameObject Bowl(string name, float w, float h)
    {
        var bowl = Obj(name, 1, -1);
        // The tag that ingredients' hitTag "Bowl" is matched against.
        bowl.tag = "Bowl";
        bowl.Box(w, h, true);
        bowl.Armature();
        return bowl;
    }

    [Layout("过滤鸡蛋")]
    static void StrainEggs()
    {
        Room();
        Bowl("碗", 3, 2).Add<SplitEgg>().Set("_goPre", Ingredient("鸡蛋", "打蛋", null, "打鸡蛋"));
    }

    [Layout("和面团")]
    static void Knead()
    {
        Room();
        var bowl = Bowl("面盆", 4, 2.5f);
        // Two kneading strokes of length 3: to the right from (-2, 0), then to the left from (2,
        // 0); Phase gives each a last value of 4.
        var fold = Tool("揉面团", "面团", "Knead_Dough_Finish", "手", Phase(CutDirection.right, -2, 0, 3, "Fold1"), Phase(CutDirection.left, 2, 0, 3, "Fold2"));
        fold.transform.position = new Vector3(1, -1);
        // Placed on the bowl at (1, -1) and kept inactive before going to KneadDough as _goFold.
        fold.SetActive(false);
        // The step array is ordered flour, egg liquid, water.
        Obj("KneadDough").Add<KneadDough>().Set("_bone", bowl).Set("_goFold", fold).Set("_goStepArr", new[] {
            Ingredient("面粉", "Pour", "AddFlour"), Ingredient("鸡蛋液", "Pour", "AddEgg"), Ingredient("水", "Pour", "AddWater") });
    }

    [Layout("切面团")]
    static void CutPress()
    {
        Room();
        var fx = Obj("特效").Add<ParticleSystem>();
        fx.playOnAwake = false;
        var progress = Obj("油条进度", 0, 4, active: false);
        progress.Sprite();
        var cut = Tool("切面团", "面片", "Lv4CutDough", "刀", Phase(CutDirection.down, -1, 2, 3, "Cut1"), Phase(CutDirection.down, 1, 2, 3, "Cut2"));
        var press = Tool("压面团", "面条", "Lv4PressDough", "筷子", Phase(CutDirection.down, 0, 2, 2, "Press"));
        Obj("CutPressDough").Add<CutPressDough>().Set("_goEffect", fx).Set("_goProgress", progress)
            .Set("_goPreDoughs", new[] { Prefab(cut), Prefab(press) });
    }

    static GameObject Tool(string name, string foodName, string done, string toolName, params CutPhaseData[] phases)
        => CutStep(name, done, foodName, Vector2.zero, new Vector2(4, 2), toolName, new Vector2(1.2f, 1.2f), phases).gameObject;

    /// <summary>
    /// The fifth CutPhase argument is length + 1, so 3 gives 4 and 2 gives 3.
    /// </summary>
    static CutPhaseData Phase(CutDirection dir, float x, float y, float length, string anim) => CutPhase(dir, x, y, length, length + 1, anim);

    [Layout("炸油条")]
    static void Fry()
    {
        Room();
        var oil = Obj("油锅", -1, -0.5f);
        oil.Sprite();
        Obj("FryDoughSticksMgr").Add<FryDoughSticksMgr>().Set("_bone", oil.Armature());
        var fire = Obj("火", -1, -2.2f).Add<ParticleSystem>();
        fire.playOnAwake = false;
        fire.gameObject.Add<Fry_OpenFire>();
        // The sticks wait at x 8 on these three heights.
        float[] ys = { 2.6f, -0.8f, -4 };
        for (int i = 0; i < 3; i++)
        {
            var stick = Grab<FryDoughSticks>("油条" + (i + 1), 8, ys[i], w: 2.5f, h: 1);
            stick.gameObject.Armature();
            // Each stick's _traPos marker is at x -1, y 0.5 - 0.8i, giving 0.5, -0.3 and -1.1.
            stick.Set("_traPos", Obj("油条位置" + (i + 1), -1, 0.5f - 0.8f * i));
        }

        // Max progress 8, with phases at 3 (fire 5) and 6 (fire 2); only the second carries
        // FryDough_Finish.
        BreakfastSandwich.Stove(8, new FryPhaseData { progress = 3, fireSize = 5 }, new FryPhaseData { progress = 6, fireSize = 2, Message = "FryDough_Finish" });
    }
}
