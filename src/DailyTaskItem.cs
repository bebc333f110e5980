/*
 * Shows one day tile of the daily task strip. Init records the day and state and calls UpdateItem.
 * UpdateItem writes the day label and, by state, picks the background and icon sprites and toggles
 * the icon, description, completion mark and particle effect.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 每日任务砖块显示
/// </summary>
public partial class DailyTaskItem : MonoBehaviour
{
    /// <summary>
    /// 背景图
    /// </summary>
    public Image bgImage;
    /// <summary>
    /// 比如 完成图片bg
    /// </summary>
    public Sprite[] bgSprites;
    /// <summary>
    /// 任务目标图片
    /// </summary>
    public Image iconTargetImage;
    /// <summary>
    /// 比如完成默认图片
    /// </summary>
    public Sprite[] iconSprites;
    /// <summary>
    /// 任务完成图标
    /// </summary>
    public Image completeImage;
    /// <summary>
    /// 比如完成图片
    /// </summary>
    public Sprite[] completeSprites;
    /// <summary>
    /// 特效
    /// </summary>
    public ParticleSystem particle;
    /// <summary>
    /// 文本
    /// </summary>
    public Text describeText;
    /// <summary>
    /// 天数Text
    /// </summary>
    public Text dayText;
    /// <summary>
    /// 当前任务状态
    /// </summary>
    private DailyTaskItemState currentState = DailyTaskItemState.Normal;
    /// <summary>
    /// 当前任务天数
    /// </summary>
    private int day;
    /// <summary>
    /// 初始化砖块
    /// </summary>
    /// <param name="state"></param>
    public void Init(int day, DailyTaskItemState state)
    {
        // The awards come first, while currentState and day still hold the tile's last showing.
        InitAward(day, state);
        currentState = state;
        this.day = day;
        UpdateItem();
    }

    /// <summary>
    /// 更新砖块UI显示
    /// </summary>
    public void UpdateItem()
    {
        // The effect is switched off first so that only the Current case turns it back on, and a
        // tile shown again in another state drops it.
        if (particle.gameObject.activeInHierarchy)
        {
            particle.gameObject.SetActive(false);
        }
        // Days run 1 to 30 but the label counts within each 15-day half: day 17 gives 17 -
        // 16/15*15 = 2, and day 15 gives 15 - 0 = 15.
        dayText.text = "第" + (day - (day - 1) / 15 * 15) + "天";
        switch (currentState)
        {
            case DailyTaskItemState.Normal:
                // Sprite arrays are indexed by state: 0 Current, 1 Complete, 2 Miss, 3 Normal, so
                // bgSprites and iconSprites each need at least four entries.
                bgImage.sprite = bgSprites[3];
                iconTargetImage.sprite = iconSprites[3];
                iconTargetImage.gameObject.SetActive(true);
                describeText.gameObject.SetActive(true);
                completeImage.gameObject.SetActive(false);
                break;
            case DailyTaskItemState.Current:
                // Sets the day label to near white, with each channel written as a fraction of
                // 255.
                dayText.color = new Color(255f / 255f, 254f / 255f, 254f / 255f, 255f / 255f);
                bgImage.sprite = bgSprites[0];
                describeText.gameObject.SetActive(false);
                iconTargetImage.sprite = iconSprites[0];
                particle.gameObject.SetActive(true);
                iconTargetImage.gameObject.SetActive(true);
                describeText.gameObject.SetActive(false);
                completeImage.gameObject.SetActive(false);
                break;
            case DailyTaskItemState.Miss:
                bgImage.sprite = bgSprites[2];
                iconTargetImage.sprite = iconSprites[2];
                iconTargetImage.gameObject.SetActive(false);
                describeText.gameObject.SetActive(true);
                completeImage.gameObject.SetActive(false);
                break;
            case DailyTaskItemState.Complete:
                bgImage.sprite = bgSprites[1];
                // The target icon is hidden here with its sprite left as it was, and completeImage
                // is shown instead.
                iconTargetImage.gameObject.SetActive(false);
                describeText.gameObject.SetActive(false);
                completeImage.gameObject.SetActive(true);
                break;
        }
    }
}
