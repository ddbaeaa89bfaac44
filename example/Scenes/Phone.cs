using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The wake-up-call phone: find its four parts in the dark with a torch, then put it together and dial.</summary>
public static class Phone
{
    static readonly string[] Parts = { "听筒", "按键", "电话线", "外壳" };
    const int PartLayer = 9;

    [Layout("寻找零件")]
    static void Find()
    {
        Room();
        LayerMask.Names[PartLayer] = "PhoneItem";

        // the four parts, on a layer of their own, placed by FindItemMgr at four of nine places (three rows of three)
        var items = new GameObject[Parts.Length];
        for (int i = 0; i < items.Length; i++)
        {
            var part = Obj(Parts[i]);
            part.tag = "Target";
            part.layer = PartLayer;
            part.Sprite(5);
            part.Box();
            items[i] = Prefab(part);
        }
        var places = new Transform[9];
        for (int i = 0; i < places.Length; i++) places[i] = Obj("位置" + (i + 1), -6 + 6 * (i % 3), 3 - 3 * (i / 3)).transform;
        Obj("FindItemMgr").Add<FindItemMgr>().Set("_itemPos", Obj("零件位置", 5.6f, 4)).Set("_items", items).Set("_trans", places);

        // the torch: its handle takes the pointer; its light circle, 2 above, meets the parts and takes no clicks
        var torch = Obj("手电筒", -8, -4);
        torch.Sprite(20);
        torch.Box();
        torch.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var circle = Obj("光圈", 0, 2, torch.transform);
        circle.layer = LayerMask.NameToLayer("Ignore Raycast");
        circle.Sprite(20);
        circle.Box(1.6f, 1.6f, true);
        torch.Add<TheFlashLightCtrl>().Set("_circle", circle).Mask = LayerMask.GetMask("PhoneItem");

        // one dark image a part, whitened when it is found
        var canvas = Canvas();
        var imgs = new Image[Parts.Length];
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i] = Image(Parts[i], canvas.transform, 500 + 120 * i, 460, 100, 100);
            imgs[i].color = Color.black;
        }
        canvas.Add<FindItemUIMgr>().Set("_imgs", imgs);
    }

    [Layout("拼装电话")]
    static void Assemble()
    {
        Room();
        var bottom = Obj("电话底座", -3, 0);
        bottom.Sprite();

        // the parts, one at a time on the right, each dragged onto its place on the base; the handset is animated
        float[,] targets = { { -3, 2.5f }, { -3, 0.5f }, { -5.5f, 0.5f }, { -3, -2 } };
        var items = new GameObject[Parts.Length];
        for (int i = 0; i < items.Length; i++)
        {
            var target = Obj(Parts[i] + "位置", targets[i, 0] + 3, targets[i, 1], bottom.transform);
            target.Box(1.5f, 1, true);
            var part = Obj(Parts[i], 5, 0, active: false);
            part.Sprite(5);
            part.Box();
            part.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var ctrl = part.Add<PhoneItemCtrl>();
            ctrl.Target = target;
            ctrl.AudioEffect = "放置2";
            ctrl.IsBone = i == 0;
            if (ctrl.IsBone) part.Armature("Idle");
            items[i] = part;
        }

        // the whole phone: keys 1-9 in three rows, 0 under the 8, and the light that follows a pressed key
        var up = Obj("电话", -3, 0, active: false);
        up.Sprite();
        for (int n = 0; n < 10; n++)
        {
            int i = n == 0 ? 10 : n - 1;
            var key = Obj("按键" + n, -1.5f + 1.5f * (i % 3), 1.5f - i / 3, up.transform);
            key.Box(1.2f, 0.9f);
            Obj("唤醒服务" + n, key.transform).Sprite(5);
            var btn = key.Add<ThePhoneBtnCtrl>();
            btn.Num = n;
            btn.AE = "按钮";
        }
        Obj("电话按钮灯光", up.transform).Sprite(10);

        var tips = Obj("电话提示", -3, 0, active: false);
        tips.Armature("Idle");
        // the number to dial, one image a digit, named by it
        var dial = Canvas("拨号", order: 5);
        var digits = new Image[3];
        for (int i = 0; i < digits.Length; i++) digits[i] = Image("601".Substring(i, 1), dial.transform, 450 + 150 * i, 300, 120, 120);
        dial.SetActive(false);

        Obj("PhoneItemMgr").Add<PhoneItemMgr>().Set("_items", items).Set("_phoneBottom", bottom).Set("_phoneUp", up)
            .Set("_phoneTips", tips).Set("_phoneCanvas", dial).Set("_imgTips", digits);
    }
}
