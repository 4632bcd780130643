/*
 * Shows a stage-two menu button's best score and score-box sprite once the saved open-stage count
 * exceeds one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage_two_highScore : MonoBehaviour
{
    public GameObject bestScore;
    public GameObject openPrice;
    public GameObject StageNumText;

    void Start()
    {
        ImageSetting();
    }
    /// <summary>
    /// Runs again on each re-activation, so a later unlock appears without reloading.
    /// </summary>
    void OnEnable()
    {
        ImageSetting();
    }

    public void ImageSetting()
    {
        // At one or below nothing is changed, and nothing here switches back.
        if (hDataManager.getInstance.iOpenStage > 1)
        {
            bestScore.SetActive(true);
            StageNumText.SetActive(true);
            openPrice.SetActive(false);
            bestScore.GetComponent<Text>().text = hDataManager.getInstance.iStageTwoMaxScore.ToString();
            gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/0_main/box_challenge_bt_socore");
        }
    }
  
}
