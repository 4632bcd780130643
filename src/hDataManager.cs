using UnityEngine;

/// <summary>
/// The game's one data object. It lives as long as the program, so the state on it carries over
/// between scenes. SaveData keeps the player's progress in PlayerPrefs, and the first use of
/// getInstance reads it back.
/// </summary>
public class hDataManager
{
    public static readonly hDataManager getInstance = new hDataManager();

    // The state of one match and the settings that earlier scenes leave for it. Not saved.
    public bool bIsAI;
    public bool bIsEventTime;
    public bool bIsPopup;
    public bool bMultiReStart;
    public bool bSendReMatch;
    public bool bRecvReMatch;
    public bool bTimeCountStart;
    public float fLeftTime;
    public int iStageKind;
    public int iEnemyScore;

    // The player's progress. Saved by SaveData.
    public bool bIsSound;
    public int iCoin;
    public int iBonusCoinUP;
    public int iReviewCount;
    public int iOpenStage;
    public int iStageTwoMaxScore;

    /// <summary>
    /// Reads back what SaveData saved. Where nothing is saved yet, the sound is on and stage 1 is
    /// open.
    /// </summary>
    hDataManager()
    {
        bIsSound = PlayerPrefs.GetInt("bIsSound", 1) == 1;
        iCoin = PlayerPrefs.GetInt("iCoin", 0);
        iBonusCoinUP = PlayerPrefs.GetInt("iBonusCoinUP", 0);
        iReviewCount = PlayerPrefs.GetInt("iReviewCount", 0);
        iOpenStage = PlayerPrefs.GetInt("iOpenStage", 1);
        iStageTwoMaxScore = PlayerPrefs.GetInt("iStageTwoMaxScore", 0);
    }

    /// <summary>
    /// Saves the player's progress to PlayerPrefs and writes it to disk at once.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("bIsSound", bIsSound == true ? 1 : 0);
        PlayerPrefs.SetInt("iCoin", iCoin);
        PlayerPrefs.SetInt("iBonusCoinUP", iBonusCoinUP);
        PlayerPrefs.SetInt("iReviewCount", iReviewCount);
        PlayerPrefs.SetInt("iOpenStage", iOpenStage);
        PlayerPrefs.SetInt("iStageTwoMaxScore", iStageTwoMaxScore);
        PlayerPrefs.Save();
    }
}
