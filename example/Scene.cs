/*
 * Builds in code the object tree the scripts expect: a root named Scene holding the managers, a
 * tip and a canvas of panels, and it fills every public field the scripts read with the objects it
 * creates. Add, AddText and AddImage create named children so the tree matches what Host.Screen
 * prints, while AddTile and AddRewardSlots repeat the layouts of a day tile and a reward row.
 * Parent links matter as much as fields, because scripts show or hide an element through its
 * parent. Build returns the root, which Host walks to wake behaviours and resolve commands.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene and prefabs would hold: the managers, the daily task panel with its five
/// tiles, the gift, treasure and offer panels, and the task-complete tip, with the fields their
/// scripts use. Art is a blank placeholder named after its path.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The order of creation is the order of children, which sets both the printed order and the
    /// order in which Awake and Start run.
    /// </summary>
    public static GameObject Build()
    {
        GameObject root = new GameObject("Scene");

        GameObject managers = Add(root, "Managers");
        managers.AddComponent<GameManager>();
        managers.AddComponent<DailyTaskManager>();
        // The AudioSource sits on the same object and is wired into the field PlaySound plays
        // through.
        managers.AddComponent<AudioManager>().audioSource = managers.AddComponent<AudioSource>();
        IconItemShowManager tips = managers.AddComponent<IconItemShowManager>();
        // The tip is a child of the root rather than of Managers, and it stays hidden until
        // ShowTaskCompleteTip turns it on.
        tips.taskCompleteTip = AddText(root, "TaskCompleteTip", "任务完成").gameObject;
        tips.taskCompleteTip.SetActive(false);

        GameObject canvas = Add(root, "Canvas");
        DailyTaskPanel daily = Add(canvas, "DailyTaskPanel").AddComponent<DailyTaskPanel>();
        GameObject panel = daily.gameObject;
        daily.taskLeftTimeText = AddText(panel, "LeftTime", "");
        daily.supperRewardTitleText = AddText(panel, "SupperRewardTitle", "");
        daily.supperRewardText = AddText(panel, "SupperRewardText", "超级大奖");
        // Starts inactive, so it is left off the screen until something switches it on.
        daily.supperRewardConplete = AddText(panel, "SupperRewardComplete", "宝箱可领取").gameObject;
        daily.supperRewardConplete.SetActive(false);
        daily.supperRewardPs01 = Add(panel, "SupperRewardPs01").AddComponent<ParticleSystem>();
        daily.supperRewardPs02 = Add(panel, "SupperRewardPs02").AddComponent<ParticleSystem>();
        daily.taskDetailObj = Add(panel, "TaskDetail");
        daily.taskIconBg = Add(daily.taskDetailObj, "TaskIconBg");
        daily.taskIcon = AddImage(daily.taskIconBg, "TaskIcon", null);
        daily.taskDesc = AddText(daily.taskDetailObj, "TaskDesc", "");
        daily.taskDetailProgressText = AddText(daily.taskDetailObj, "Progress", "");
        daily.taskDetailRightObj = Add(daily.taskDetailObj, "TaskDetailRight");
        daily.grayTaskIcon = AddImage(daily.taskDetailRightObj, "GrayTaskIcon", null);
        daily.missDetailObj = Add(panel, "MissDetail");
        daily.costKeyText = AddText(daily.missDetailObj, "CostKey", "");
        daily.particle = Add(panel, "GuideParticle").AddComponent<ParticleSystem>();
        // Five tiles, Tile1 to Tile5, each built by AddTile.
        daily.taskItemArray = new DailyTaskItem[5];
        for (int i = 0; i < daily.taskItemArray.Length; i++)
        {
            daily.taskItemArray[i] = AddTile(panel, "Tile" + (i + 1));
        }

        GiftPanel gift = Add(canvas, "GiftPanel").AddComponent<GiftPanel>();
        // Two icon and count pairs, written straight into the panel's public arrays through out
        // parameters.
        AddRewardSlots(gift.gameObject, out gift.iconImages, out gift.countTexts);
        TreasureWinningPanel treasure = Add(canvas, "TreasureWinningPanel").AddComponent<TreasureWinningPanel>();
        AddRewardSlots(treasure.gameObject, out treasure.iconImages, out treasure.countTexts);
        PropNotEnoughGift offer = Add(canvas, "PropNotEnoughGift").AddComponent<PropNotEnoughGift>();
        offer.giftText = AddText(offer.gameObject, "Gift", "");

        // UIManager picks a panel by matching its class name to a PanelType, so each panel class
        // appears here once; InitPanels later hides each of these.
        managers.AddComponent<UIManager>().panels = new PanelBase[] { daily, gift, treasure, offer };
        return root;
    }

    /// <summary>
    /// A tile with two award slots; each sprite array is ordered Current, Complete, Miss, Normal.
    /// </summary>
    private static DailyTaskItem AddTile(GameObject parent, string name)
    {
        GameObject obj = Add(parent, name);
        DailyTaskItem tile = obj.AddComponent<DailyTaskItem>();
        string[] states = { "current", "complete", "miss", "normal" };
        tile.bgSprites = new Sprite[4];
        tile.iconSprites = new Sprite[4];
        tile.completeSprites = new Sprite[4];
        for (int i = 0; i < states.Length; i++)
        {
            tile.bgSprites[i] = Resources.Load<Sprite>("Sprite/tile_bg_" + states[i]);
            tile.iconSprites[i] = Resources.Load<Sprite>("Sprite/tile_icon_" + states[i]);
            tile.completeSprites[i] = Resources.Load<Sprite>("Sprite/tile_complete_" + states[i]);
        }
        // The background image sits on the tile object itself, not on a child.
        tile.bgImage = obj.AddComponent<Image>();
        tile.dayText = AddText(obj, "Day", "");
        // TitleText lives under a Title object because InitAward shows the title through its
        // parent.
        tile.titleText = AddText(Add(obj, "Title"), "TitleText", "");
        tile.iconTargetImage = AddImage(obj, "IconTarget", null);
        // Starts with index 1, the complete sprite.
        tile.completeImage = AddImage(obj, "CompleteImage", tile.completeSprites[1]);
        tile.describeText = AddText(obj, "Describe", "");
        tile.missObj = Add(obj, "Miss");
        tile.completeObj = Add(obj, "Complete");
        tile.particle = Add(obj, "Particle").AddComponent<ParticleSystem>();
        tile.imageArray = new Image[2];
        tile.textArray = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            // Each slot object, Award1 or Award2, is the parent that InitAward shows or hides
            // through imageArray[i].transform.parent, so an icon and its count go together.
            GameObject slot = Add(obj, "Award" + (i + 1));
            tile.imageArray[i] = AddImage(slot, "Icon", null);
            tile.textArray[i] = AddText(slot, "Count", "");
        }
        return tile;
    }

    private static void AddRewardSlots(GameObject parent, out Image[] iconImages, out Text[] countTexts)
    {
        iconImages = new Image[2];
        countTexts = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            iconImages[i] = AddImage(parent, "Reward" + (i + 1), null);
            // The count is a child of its icon, so when ShowReward deactivates an unused icon, its
            // count disappears with it.
            countTexts[i] = AddText(iconImages[i].gameObject, "Count", "");
        }
    }

    private static GameObject Add(GameObject parent, string name)
    {
        // SetParent appends the object as the last child, which keeps sibling order equal to
        // creation order.
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform);
        return obj;
    }

    private static Text AddText(GameObject parent, string name, string text)
    {
        // Returns the Text component rather than the object; callers that need the object use
        // .gameObject.
        Text label = Add(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image AddImage(GameObject parent, string name, Sprite sprite)
    {
        Image image = Add(parent, name).AddComponent<Image>();
        // A null sprite leaves the image empty, and Screen prints a sprite name only when one is
        // set.
        image.sprite = sprite;
        return image;
    }
}
