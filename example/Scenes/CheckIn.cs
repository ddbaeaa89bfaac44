using UnityEngine;
using static Build;

/// <summary>Guest check-in: three guests show their ID card, choose a room and a room card.</summary>
public static class CheckIn
{
    [Layout("办理登记")]
    static void Level()
    {
        Room();
        Obj("爱心", -4, 1).Add<ParticleSystem>().playOnAwake = false;
        Obj("彩带", 0, 5).Add<ParticleSystem>().playOnAwake = false;

        // each guest walks up to the desk (y 0.3) at x -4, holding the ID card out at (-2.8, -0.7)
        var roles = new GameObject[3];
        var sides = new GameObject[3];
        var cards = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var role = Prefab(Obj("客人" + (i + 1), -4, -6));
            role.Add<CheckInRoleCtrl>().IsShowTips = i == 0;
            Obj("骨骼", role.transform).Armature();
            var idCard = Obj("身份证", 1.2f, -1, role.transform);
            idCard.Sprite(5);
            idCard.Box(1, 0.7f);
            role.GetComponent<CheckInRoleCtrl>().Set("_IdCard", idCard);
            roles[i] = role;
            sides[i] = Prefab(Obj("客人" + (i + 1) + "侧面"));
            sides[i].Armature();
            cards[i] = Obj("证件" + (i + 1), 1.5f, 0, active: false);
            cards[i].Sprite(20);
        }

        var inspector = Obj("扫描仪", 1.5f, -3);
        inspector.Armature("Static");
        var printer = Obj("打印机", 6, -3);
        printer.Armature("Static");
        var cardCol = Obj("卡片区域", 6, -3);
        cardCol.Box(1.5f, 1);
        var mask = Obj("遮罩", active: false);
        mask.Sprite(30);

        // the room screen opens from scale 0; its rooms, then its room cards, pop up in a row
        var screen = Obj("房间屏幕", 4.5f, 1.5f);
        screen.Sprite(31);
        screen.transform.localScale = Vector3.zero;
        var items = new GameObject[6];
        string[] names = { "Room1", "Room2", "Room3", "房卡普通", "房卡猴子", "房卡胡萝卜" };
        for (int i = 0; i < 6; i++)
        {
            var item = Obj(names[i], -2.5f + 2.5f * (i % 3), 0, screen.transform, active: false);
            item.Box(2, 2);
            if (i < 3)
            {
                item.Armature("Idle").sortingOrder = 32;
                item.Add<RoomCtrl>().Set("_roleParent", Obj("入住客人", item.transform));
            }
            else item.Sprite(32);
            items[i] = item;
        }

        Obj("CheckInMgr").Add<CheckInMgr>()
            .Set("_roles", roles).Set("_rolesSide", sides).Set("_cards", cards)
            .Set("_inspectorBone", inspector).Set("_roomCardBone", printer)
            .Set("_cardCol", cardCol).Set("_mask", mask).Set("_roomScreen", screen).Set("_selectItems", items);
    }
}
