/*
 * Fills one day tile's reward card from the daily task table, switching the Title, Miss and
 * Complete objects and the two award slots according to the tile's state. Normal and Current both
 * show each award's count and icon, while Miss and Complete hide both slots and show their own
 * marker. Of the four states, only Complete can add props to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class DailyTaskItem : MonoBehaviour {

    public Text titleText;
    public GameObject missObj;
    public GameObject completeObj;

    public Text[] textArray;
    public Image[] imageArray;

	/// <summary>
	/// Shows one reward card for day id; props are granted once, when the tile of that day turns
	/// Complete, so re-initialising a Complete card grants nothing.
	/// </summary>
	private void InitAward(int id, DailyTaskItemState state)
    {
        // Its parent is shown so the day label, such as 第3天 for id 3, appears in every state.
        titleText.transform.parent.gameObject.SetActive(true);
        titleText.text = "第" + id + "天";

        // Counts and types are parallel arrays for the day, index i of one matching index i of the
        // other; the length of the count array drives the loops.
        int[] countArray = DailyTaskData.Instance.GetAwardCount(id);
        int[] typeArray = DailyTaskData.Instance.GetAwardType(id);
        int length = countArray.Length;
        if (state == DailyTaskItemState.Normal)
        {

            missObj.SetActive(false);
            completeObj.SetActive(false);

            for(int i=0;i<length;i++)
            {
                textArray[i].text = countArray[i].ToString();
                imageArray[i].sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(typeArray[i]));

                imageArray[i].transform.parent.gameObject.SetActive(true);
            }
        }
        else if (state == DailyTaskItemState.Current)
        {
            missObj.SetActive(false);
            completeObj.SetActive(false);

            for (int i = 0; i < length; i++)
            {
                textArray[i].text = countArray[i].ToString();
                imageArray[i].sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(typeArray[i]));

                imageArray[i].transform.parent.gameObject.SetActive(true);
            }
        }
        else if (state == DailyTaskItemState.Miss)
        {
            missObj.SetActive(true);
            completeObj.SetActive(false);
            // Both slots are hidden by index, however many awards the day has.
            imageArray[0].transform.parent.gameObject.SetActive(false);

            imageArray[1].transform.parent.gameObject.SetActive(false);
        }
        else if (state == DailyTaskItemState.Complete)
        {
            missObj.SetActive(false);
            completeObj.SetActive(true);
            // Only a tile of the same day that was not Complete yet grants its props.
            if (day == id && currentState != DailyTaskItemState.Complete)
            {
                for (int i = 0; i < length; i++)
                {
                    // Each award type id is mapped to a PropType through PropTypeData before
                    // adding; nothing is written to disk here.
                    PlayerData.Instance.AddPropNum(PropTypeData.Instance.GetPropType(typeArray[i]), countArray[i]);
                }
            }
            imageArray[0].transform.parent.gameObject.SetActive(false);

            imageArray[1].transform.parent.gameObject.SetActive(false);
        }
    }
}
