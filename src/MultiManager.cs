/*
 * Runs one match scene. Awake spawns the stage prefab picked by hDataManager.iStageKind and clears
 * the enemy score. Start arms a countdown whose remaining time lives in the shared hDataManager
 * singleton, and Update drains that time, ticks once per second under ten seconds, and raises the
 * time-out panel at zero. The result buttons settle coins by comparing the local GoalInCheck score
 * with iEnemyScore, using one win/tie table repeated in ResultExitBt, GetBettingMoney and
 * ResultFindBt. Almost every piece of state (coins, stage kind, rematch flags, sound toggle, popup
 * flag) is read from and written to hDataManager. ResultSet sets Time.timeScale to 0, so each
 * handler that loads another scene sets it back to 1 first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Needs an AudioSource on the same GameObject, fetched in Awake, and a GoalInCheck object in the
/// scene. Each result handler finds GoalInCheck with FindObjectOfType to read the local player's
/// Score. If no GoalInCheck exists, those handlers stop with a null reference before any coins
/// change.
/// </summary>
public class MultiManager : MonoBehaviour
{
    /// <summary>
    /// Result popup that ResultSet activates right after it hides the time-out panel.
    /// </summary>
    public GameObject ResultPanel_m;
    /// <summary>
    /// One prefab for each iStageKind value from 1 to 6. Awake instantiates exactly one of them at
    /// the world origin, and any other kind value falls back to stage_five.
    /// </summary>
    public GameObject stage_one;
    public GameObject stage_two;
    public GameObject stage_three;
    public GameObject stage_four;
    public GameObject stage_five;
    public GameObject stage_six;

    /// <summary>
    /// Object whose own AudioSource plays the button click. It is kept apart from _Audio, so a
    /// click does not replace the tick or end clip loaded there.
    /// </summary>
    public GameObject buttonSound;

    /// <summary>
    /// Update activates this panel when the countdown reaches zero, and ResultSet hides it again.
    /// </summary>
    public GameObject _TimeOutPanel;
    /// <summary>
    /// Must carry a TimeOutImg_m component, because Update calls its ChangeStart right after
    /// activating the time-out panel.
    /// </summary>
    public GameObject _TimeOutImg;

    /// <summary>
    /// Starts true when hDataManager.bIsAI is set and false otherwise. Within this class only Awake
    /// writes it.
    /// </summary>
    public bool _isOppExit;

    /// <summary>
    /// AudioSource on this same GameObject, shared by the per-second tick and the end sound. Each
    /// play assigns its clip first, so the latest request replaces whatever was playing.
    /// </summary>
    AudioSource _Audio;
    /// <summary>
    /// Loaded once in Awake from Resources. Played when the countdown reaches zero, if sound is
    /// enabled.
    /// </summary>
    AudioClip EndSound;
    /// <summary>
    /// Loaded once in Awake from Resources. Played on each whole-second boundary once less than ten
    /// seconds remain.
    /// </summary>
    AudioClip TimeCountSound;

    /// <summary>
    /// Integer part of fLeftTime seen on the previous counting frame. Update ticks only when the
    /// current integer part differs from it, so the tick fires once per second boundary instead of
    /// on every frame.
    /// </summary>
    int TimeCount_Ten;

    /// <summary>
    /// Runs before Start. It settles the opponent flag, loads both clips, bumps and saves
    /// iReviewCount, clears iEnemyScore and spawns the stage, in that order.
    /// </summary>
    void Awake()
    {
        if (hDataManager.getInstance.bIsAI == true)
        {
            _isOppExit = true;
        }
        else
        {
            _isOppExit = false;
        }

        // GetComponent returns null when this GameObject has no AudioSource. The first tick or end
        // sound would then fail with a null reference.
        _Audio = GetComponent<AudioSource>();
        EndSound = Resources.Load<AudioClip>("Audio/9");
        TimeCountSound = Resources.Load<AudioClip>("Audio/12");

        // Counted and saved on every Awake, so each entry into this scene raises iReviewCount by
        // one, before the match is played or settled.
        hDataManager.getInstance.iReviewCount++;
        hDataManager.getInstance.SaveData();

        // Cleared so that a score left from an earlier match cannot reach the comparisons in the
        // result handlers.
        hDataManager.getInstance.iEnemyScore = 0;

        // Picks the prefab by iStageKind. For example, kind 4 spawns stage_four, while kind 0 or 7
        // reaches the final else and spawns stage_five. The coin handlers below pay and charge
        // nothing for a kind outside 1 to 6.
        if (hDataManager.getInstance.iStageKind == 1)
        {
            var stage = Instantiate(stage_one);
            // Moved to the origin after instantiation, whatever position the prefab itself
            // carries.
            stage.transform.position = new Vector3(0, 0, 0);
        }
        else if (hDataManager.getInstance.iStageKind == 2)
        {
            var stage = Instantiate(stage_two);
            stage.transform.position = new Vector3(0, 0, 0);
        }
        else if (hDataManager.getInstance.iStageKind == 3)
        {
            var stage = Instantiate(stage_three);
            stage.transform.position = new Vector3(0, 0, 0);
        }
        else if (hDataManager.getInstance.iStageKind == 4)
        {
            var stage = Instantiate(stage_four);
            stage.transform.position = new Vector3(0, 0, 0);
        }
        else if (hDataManager.getInstance.iStageKind == 5)
        {
            var stage = Instantiate(stage_five);
            stage.transform.position = new Vector3(0, 0, 0);
        }
        else if (hDataManager.getInstance.iStageKind == 6)
        {
            var stage = Instantiate(stage_six);
            stage.transform.position = new Vector3(0, 0, 0);
        }
        else
        {
            var stage = Instantiate(stage_five);
            stage.transform.position = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Resets per-match flags and the countdown after every Awake has run. The timer does not start
    /// here; it only runs once bTimeCountStart becomes true.
    /// </summary>
    void Start()
    {
        // 11 cannot equal the integer part of any time below 10, so the first counting frame under
        // ten seconds ticks even when counting begins already below ten. Update overwrites this
        // value on every counting frame afterwards.
        TimeCount_Ten = 11;
        // Both rematch flags are cleared so that a request from an earlier match can neither
        // trigger ResultRetryBt's early return nor let it skip the handshake.
        hDataManager.getInstance.bSendReMatch = false;
        hDataManager.getInstance.bRecvReMatch = false;
        // Update does nothing until bTimeCountStart is set true again; this class never sets it
        // true itself.
        hDataManager.getInstance.bTimeCountStart = false;

        // Time left over in the shared singleton is kept unless it is one second or less, in which
        // case a fresh 45 seconds is set. For example, 30.5 stays 30.5 and 0.8 becomes 45.
        if (hDataManager.getInstance.fLeftTime <= 1f)
            hDataManager.getInstance.fLeftTime = 45f;
    }

    /// <summary>
    /// Counts only while bTimeCountStart is true. Time.deltaTime is scaled, so while ResultSet
    /// holds timeScale at 0 the subtraction removes nothing.
    /// </summary>
    void Update()
    {
        if (hDataManager.getInstance.bTimeCountStart == true)
        {
            // Written straight back into hDataManager, so any other reader of fLeftTime sees the
            // same remaining time.
            hDataManager.getInstance.fLeftTime -= Time.deltaTime;

            // Tick trace: fLeftTime going from 10.02 to 9.99 gives (int)9, which differs from 10,
            // so the tick plays once. Later frames at 9.x compare 9 with 9 and stay quiet until
            // 8.99 ticks again. Crossing from 0.01 to -0.01 gives 0 on both sides, because the int
            // cast truncates toward zero, so no tick plays at that moment.
            if (hDataManager.getInstance.fLeftTime < 10
                && TimeCount_Ten != (int)hDataManager.getInstance.fLeftTime
                && hDataManager.getInstance.bIsSound == true)
            {
                _Audio.clip = TimeCountSound;
                _Audio.Play();
            }

            // bTimeCountStart is cleared first, so this branch runs only once. Because _Audio is
            // shared, the end clip replaces any tick started earlier in the same frame.
            if (hDataManager.getInstance.fLeftTime <= 0)
            {
                hDataManager.getInstance.bTimeCountStart = false;
                _TimeOutPanel.SetActive(true);
                // ChangeStart is called on the image's TimeOutImg_m right after the panel becomes
                // active.
                _TimeOutImg.GetComponent<TimeOutImg_m>().ChangeStart();

                if (hDataManager.getInstance.bIsSound == true)
                {
                    _Audio.clip = EndSound;
                    _Audio.Play();
                }
            }
            // Stored after both checks, so the comparison above always sees the value from the
            // previous counting frame.
            TimeCount_Ten = (int)hDataManager.getInstance.fLeftTime;
        }
    }

    /// <summary>
    /// Swaps the time-out panel for the result panel and stops scaled time. Time.timeScale is
    /// global and stays 0 across scene loads, which is why every scene-changing handler below
    /// restores it to 1 before loading.
    /// </summary>
    public void ResultSet()
    {
        _TimeOutPanel.SetActive(false);
        ResultPanel_m.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Plays the click, sends code 506, pays out the match result, then returns to scene 3. A loss
    /// adds nothing. A win adds a base amount by stage (1000, 2000, 10000, 100000, 1000000,
    /// 10000000, each doubled while bIsEventTime is true) plus a bonus chosen by iBonusCoinUP 1 to
    /// 5. A tie adds 500, 1000, 5000, 50000, 500000 or 5000000.
    /// </summary>
    public void ResultExitBt()
    {
        if (hDataManager.getInstance.bIsSound == true)
        {
            buttonSound.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/1");
            buttonSound.GetComponent<AudioSource>().Play();
        }

        // Sent before settling. ResultFindBt and pauseGiveUp send the same code on their way to
        // scene 3.
        hNetworkMessage.getInstance.JniMessage(506, 0, 0);

        // Read once here. GoalInCheck.Score is the local side, and iEnemyScore is the opponent's
        // value, which Awake reset to 0.
        int myScore = FindObjectOfType<GoalInCheck>().Score;
        int otherScore = hDataManager.getInstance.iEnemyScore;

        // Win branch. For stages 1 to 5, bonus levels 1 to 5 add 5%, 7%, 10%, 13% and 15% of the
        // base. An iBonusCoinUP outside 1 to 5 adds only the base.
        if (myScore > otherScore)
        {
            if (hDataManager.getInstance.iStageKind == 1)
            {
                // Event time doubles both the base and every bonus step. For example, stage 1 with
                // bonus 2 pays 1000 + 70 = 1070 normally and 2000 + 140 = 2140 during an event.
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 2000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 1000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 2)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 4000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 280;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 400;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 520;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 600;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 2000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 3)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    // Stage 3 example: event time with bonus level 4 pays 20000 + 2600 = 22600,
                    // and the same level outside an event pays 10000 + 1300 = 11300.
                    hDataManager.getInstance.iCoin += 20000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 1000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 1400;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 2000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 2600;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 3000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 10000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 500;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 700;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 1000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 1300;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 1500;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 4)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 200000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 10000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 14000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 20000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 26000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 30000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 100000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 5000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 7000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 10000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 13000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 15000;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 5)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 2000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 1000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150000;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 6)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    // Stage 6 example: event time with bonus level 3 pays 20000000 + 200000 =
                    // 20200000, and without an event level 3 pays 10000000 + 100000 = 10100000.
                    hDataManager.getInstance.iCoin += 20000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 10000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150000;
                }

            }

        }
        else if (myScore == otherScore)
        {
            // A tie pays back exactly what minusMultiPrice charges for the same stage. For
            // example, stage 4 adds 50000.
            if (hDataManager.getInstance.iStageKind == 1)
            {
                hDataManager.getInstance.iCoin += 500;
            }
            else if (hDataManager.getInstance.iStageKind == 2)
            {
                hDataManager.getInstance.iCoin += 1000;
            }
            else if (hDataManager.getInstance.iStageKind == 3)
            {
                hDataManager.getInstance.iCoin += 5000;
            }
            else if (hDataManager.getInstance.iStageKind == 4)
            {
                hDataManager.getInstance.iCoin += 50000;
            }
            else if (hDataManager.getInstance.iStageKind == 5)
            {
                hDataManager.getInstance.iCoin += 500000;
            }
            else if (hDataManager.getInstance.iStageKind == 6)
            {
                hDataManager.getInstance.iCoin += 5000000;
            }
        }


        // Restores the timeScale that ResultSet set to 0 before the load. bIsPopup is cleared so
        // the next scene does not start with the popup flag still set.
        Time.timeScale = 1f;
        hDataManager.getInstance.bIsPopup = false;
        SceneManager.LoadScene(3);
    }

    /// <summary>
    /// Rematch request with a two-sided handshake. This side always sends 508 once. It settles,
    /// charges the stage price and loads scene 5 only if the opponent's request (bRecvReMatch) has
    /// already arrived; otherwise it just marks its own request as sent and stays on the result
    /// panel.
    /// </summary>
    public void ResultRetryBt()
    {
        // Once this side has sent 508, further presses do nothing. The request, and any payout
        // through this path, therefore happen at most once per match; Start clears the flag for
        // the next one.
        if (hDataManager.getInstance.bSendReMatch == true)
        {
            return;
        }

        int myScore = FindObjectOfType<GoalInCheck>().Score;
        int otherScore = hDataManager.getInstance.iEnemyScore;

        // A loser may retry only if the current balance covers the price minusMultiPrice will
        // take; for example, stage 3 needs at least 5000. Below that, the press returns silently,
        // with no click sound and no message. Winners and ties are not checked because their
        // payout is at least the price, and kinds outside 1 to 6 pass unchecked.
        if (myScore < otherScore)
        {
            if (hDataManager.getInstance.iStageKind == 1)
            {
                if (hDataManager.getInstance.iCoin < 500)
                {
                    return;
                }
            }
            else if (hDataManager.getInstance.iStageKind == 2)
            {
                if (hDataManager.getInstance.iCoin < 1000)
                {
                    return;
                }
            }
            else if (hDataManager.getInstance.iStageKind == 3)
            {
                if (hDataManager.getInstance.iCoin < 5000)
                {
                    return;
                }
            }
            else if (hDataManager.getInstance.iStageKind == 4)
            {
                if (hDataManager.getInstance.iCoin < 50000)
                {
                    return;
                }
            }
            else if (hDataManager.getInstance.iStageKind == 5)
            {
                if (hDataManager.getInstance.iCoin < 500000)
                {
                    return;
                }
            }
            else if (hDataManager.getInstance.iStageKind == 6)
            {
                if (hDataManager.getInstance.iCoin < 5000000)
                {
                    return;
                }
            }
        }

        // The click sound plays only after the affordability check, so a refused press stays
        // silent.
        if (hDataManager.getInstance.bIsSound == true)
        {
            buttonSound.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/1");
            buttonSound.GetComponent<AudioSource>().Play();
        }

        // Cleared on both paths, including the one that stays in this scene waiting for the
        // opponent.
        hDataManager.getInstance.bIsPopup = false;

        // Net change on accept for stage 2: a win without event or bonus gives +2000 - 1000 =
        // +1000, a tie gives +1000 - 1000 = 0, and a loss with 1500 coins ends at 1500 - 1000 =
        // 500.
        if (hDataManager.getInstance.bRecvReMatch == true)
        {
            // Payout is added before the price is taken. The balance can only dip during this pair
            // of calls if the loser check above was passed.
            GetBettingMoney();
            hDataManager.getInstance.bSendReMatch = true;
            hNetworkMessage.getInstance.JniMessage(508, 0, 0);

            // timeScale is restored before scene 5 loads, because ResultSet left it at 0.
            Time.timeScale = 1f;
            minusMultiPrice();
            SceneManager.LoadScene(5);
        }
        else
        {
            // Waiting path: no coins change and the scene stays frozen on the result panel. Any
            // later press is stopped by the guard at the top.
            hDataManager.getInstance.bSendReMatch = true;
            hNetworkMessage.getInstance.JniMessage(508, 0, 0);
        }
    }
    
    /// <summary>
    /// Same win/tie payout as ResultExitBt and ResultFindBt, but with no sound, message, flag or
    /// scene change, so the caller controls all of those. ResultRetryBt calls it just before
    /// minusMultiPrice. Nothing here records that it has run, so each call pays again.
    /// </summary>
    public void GetBettingMoney()
    {
        int myScore = FindObjectOfType<GoalInCheck>().Score;
        int otherScore = hDataManager.getInstance.iEnemyScore;

        // A loss falls through both branches and adds nothing. A kind outside 1 to 6 also adds
        // nothing in either branch.
        if (myScore > otherScore)
        {
            if (hDataManager.getInstance.iStageKind == 1)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 2000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300;
                }
                else
                {
                    // Stage 1 without an event, bonus level 5: 1000 + 150 = 1150.
                    hDataManager.getInstance.iCoin += 1000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 2)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 4000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 280;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 400;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 520;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 600;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 2000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 3)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 20000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 1000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 1400;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 2000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 2600;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 3000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 10000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 500;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 700;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 1000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 1300;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 1500;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 4)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 200000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 10000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 14000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 20000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 26000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 30000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 100000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 5000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 7000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 10000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 13000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 15000;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 5)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    // Stage 5 event example: bonus level 2 pays 2000000 + 140000 = 2140000.
                    hDataManager.getInstance.iCoin += 2000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 1000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150000;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 6)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 20000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 10000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150000;
                }

            }

        }
        else if (myScore == otherScore)
        {
            // Tie amounts match the prices in minusMultiPrice, so an accepted rematch after a tie
            // leaves the balance unchanged.
            if (hDataManager.getInstance.iStageKind == 1)
            {
                hDataManager.getInstance.iCoin += 500;
            }
            else if (hDataManager.getInstance.iStageKind == 2)
            {
                hDataManager.getInstance.iCoin += 1000;
            }
            else if (hDataManager.getInstance.iStageKind == 3)
            {
                hDataManager.getInstance.iCoin += 5000;
            }
            else if (hDataManager.getInstance.iStageKind == 4)
            {
                hDataManager.getInstance.iCoin += 50000;
            }
            else if (hDataManager.getInstance.iStageKind == 5)
            {
                hDataManager.getInstance.iCoin += 500000;
            }
            else if (hDataManager.getInstance.iStageKind == 6)
            {
                hDataManager.getInstance.iCoin += 5000000;
            }
        }
    }

    /// <summary>
    /// Charges the stage price of 500, 1000, 5000, 50000, 500000 or 5000000 for kinds 1 to 6. Other
    /// kinds charge nothing. It does no balance check itself; on ResultRetryBt's accept path,
    /// losers were checked beforehand and winners or ties have just been paid at least this much.
    /// </summary>
    void minusMultiPrice()
    {
        if (hDataManager.getInstance.iStageKind == 1)
        {
            hDataManager.getInstance.iCoin -= 500;
        }
        else if (hDataManager.getInstance.iStageKind == 2)
        {
            hDataManager.getInstance.iCoin -= 1000;
        }
        else if (hDataManager.getInstance.iStageKind == 3)
        {
            hDataManager.getInstance.iCoin -= 5000;
        }
        else if (hDataManager.getInstance.iStageKind == 4)
        {
            hDataManager.getInstance.iCoin -= 50000;
        }
        else if (hDataManager.getInstance.iStageKind == 5)
        {
            hDataManager.getInstance.iCoin -= 500000;
        }
        else if (hDataManager.getInstance.iStageKind == 6)
        {
            hDataManager.getInstance.iCoin -= 5000000;
        }
    }

    /// <summary>
    /// Give-up button of the pause popup. The round counts as a loss, so it pays nothing and
    /// charges nothing. It leaves like ResultExitBt: message 506, then scene 3.
    /// </summary>
    public void pauseGiveUp()
    {
        // Uses buttonSound's AudioSource, the same way the other buttons do, leaving the countdown
        // clip on _Audio untouched.
        if (hDataManager.getInstance.bIsSound == true)
        {
            buttonSound.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/1");
            buttonSound.GetComponent<AudioSource>().Play();
        }

        hNetworkMessage.getInstance.JniMessage(506, 0, 0);

        // Unfreezes time from the pause before the scene load.
        Time.timeScale = 1f;
        hDataManager.getInstance.bIsPopup = false;
        SceneManager.LoadScene(3);
    }

    /// <summary>
    /// Pays out exactly like ResultExitBt, then sets bMultiReStart before loading scene 3. Apart
    /// from that flag, it differs from ResultExitBt only in sending 506 after settling instead of
    /// before.
    /// </summary>
    public void ResultFindBt()
    {
        if (hDataManager.getInstance.bIsSound == true)
        {
            buttonSound.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/1");
            buttonSound.GetComponent<AudioSource>().Play();
        }

        // Scores are read here, before any flag or timeScale change, and decide the payout in the
        // same way as the other handlers.
        int myScore = FindObjectOfType<GoalInCheck>().Score;
        int otherScore = hDataManager.getInstance.iEnemyScore;

        // Stage 4 without an event, bonus level 1: 100000 + 5000 = 105000.
        if (myScore > otherScore)
        {
            if (hDataManager.getInstance.iStageKind == 1)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 2000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 1000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 2)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 4000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 280;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 400;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 520;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 600;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 2000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 3)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 20000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 1000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 1400;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 2000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 2600;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 3000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 10000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 500;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 700;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 1000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 1300;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 1500;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 4)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 200000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 10000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 14000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 20000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 26000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 30000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 100000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 5000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 7000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 10000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 13000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 15000;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 5)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 2000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 1000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150000;
                }

            }
            else if (hDataManager.getInstance.iStageKind == 6)
            {
                if (hDataManager.getInstance.bIsEventTime == true)
                {
                    hDataManager.getInstance.iCoin += 20000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 140000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 200000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 260000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 300000;
                }
                else
                {
                    hDataManager.getInstance.iCoin += 10000000;
                    if (hDataManager.getInstance.iBonusCoinUP == 1)
                        hDataManager.getInstance.iCoin += 50000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 2)
                        hDataManager.getInstance.iCoin += 70000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 3)
                        hDataManager.getInstance.iCoin += 100000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 4)
                        hDataManager.getInstance.iCoin += 130000;
                    else if (hDataManager.getInstance.iBonusCoinUP == 5)
                        hDataManager.getInstance.iCoin += 150000;
                }

            }

        }
        else if (myScore == otherScore)
        {
            if (hDataManager.getInstance.iStageKind == 1)
            {
                hDataManager.getInstance.iCoin += 500;
            }
            else if (hDataManager.getInstance.iStageKind == 2)
            {
                hDataManager.getInstance.iCoin += 1000;
            }
            else if (hDataManager.getInstance.iStageKind == 3)
            {
                hDataManager.getInstance.iCoin += 5000;
            }
            else if (hDataManager.getInstance.iStageKind == 4)
            {
                hDataManager.getInstance.iCoin += 50000;
            }
            else if (hDataManager.getInstance.iStageKind == 5)
            {
                hDataManager.getInstance.iCoin += 500000;
            }
            else if (hDataManager.getInstance.iStageKind == 6)
            {
                hDataManager.getInstance.iCoin += 5000000;
            }
        }

        // Popup flag and timeScale are reset before the message and the scene load, matching the
        // exit path's end state.
        hDataManager.getInstance.bIsPopup = false;
        Time.timeScale = 1f;
        
        hNetworkMessage.getInstance.JniMessage(506, 0, 0);
        // This class only ever sets bMultiReStart to true and never clears it, so whatever reads
        // it after scene 3 loads sees it still set.
        hDataManager.getInstance.bMultiReStart = true;
        SceneManager.LoadScene(3);
    }
}
