using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part for the game's scripts: builds the objects that the match scene and the
/// stage menu would hold, runs frames of 1/60 s, delivers goals and button presses, and prints
/// what happens. The stand-in for Unity prints sounds, messages and scene loads.
/// </summary>
public static class Program
{
    public const float fFrame = 1f / 60f;
    static readonly string[] aButtons = { "exit", "retry", "find", "giveup", "opponent" };
    const string sUsage = "usage: example match STAGE EVENT BONUS COINS GOALS ENEMY SECONDS [exit|retry|find|giveup|opponent ...]\n"
        + "       example tile OPENSTAGE BEST";

    public static int Main(string[] args)
    {
        try
        {
            if (args.Length >= 8 && args[0] == "match" && args.Skip(8).All(b => aButtons.Contains(b)))
            {
                int[] aValues = args.Skip(1).Take(6).Select(int.Parse).ToArray();
                float fSeconds = float.Parse(args[7], CultureInfo.InvariantCulture);
                if (aValues[1] != 0 && aValues[1] != 1)
                {
                    throw new FormatException();
                }

                MultiManager multi = StartMatch(aValues[0], aValues[1] == 1, aValues[2], aValues[3]);
                PlayMatch(aValues[4], aValues[5], fSeconds);
                PrintMatch(multi, "after " + fSeconds + " s");
                foreach (string sButton in args.Skip(8))
                {
                    if (Object.FindObjectOfType<MultiManager>() == null)
                    {
                        Console.WriteLine("the match scene is gone: " + sButton + " is not pressed");
                        break;
                    }
                    Press(multi, sButton);
                    PrintMatch(multi, "after " + sButton);
                }
                return 0;
            }
            if (args.Length == 3 && args[0] == "tile")
            {
                Stage_two_highScore tile = BuildTile(int.Parse(args[1]), int.Parse(args[2]));
                Console.WriteLine("best score " + Shown(tile.bestScore) + ", stage number " + Shown(tile.StageNumText)
                    + ", price " + Shown(tile.openPrice) + " | best-score text \"" + tile.bestScore.GetComponent<Text>().text
                    + "\" | sprite " + (tile.GetComponent<Image>().sprite?.name ?? "(none)"));
                return 0;
            }
        }
        catch (FormatException)
        {
        }
        catch (OverflowException)
        {
        }
        Console.Error.WriteLine(sUsage);
        return 1;
    }

    /// <summary>
    /// Sets what earlier scenes leave on hDataManager, builds the match scene as the editor would,
    /// activates the MultiManager (Awake) and runs the first frame (Start).
    /// </summary>
    public static MultiManager StartMatch(int iStage, bool bEvent, int iBonus, int iCoin)
    {
        hDataManager.getInstance.iStageKind = iStage;
        hDataManager.getInstance.bIsEventTime = bEvent;
        hDataManager.getInstance.iBonusCoinUP = iBonus;
        hDataManager.getInstance.iCoin = iCoin;

        GameObject manager = new GameObject("MultiManager");
        manager.SetActive(false);
        manager.AddComponent<AudioSource>();
        MultiManager multi = manager.AddComponent<MultiManager>();
        multi.stage_one = BuildStage("stage_one");
        multi.stage_two = BuildStage("stage_two");
        multi.stage_three = BuildStage("stage_three");
        multi.stage_four = BuildStage("stage_four");
        multi.stage_five = BuildStage("stage_five");
        multi.stage_six = BuildStage("stage_six");
        multi.ResultPanel_m = new GameObject("ResultPanel_m");
        multi.ResultPanel_m.SetActive(false);
        multi._TimeOutPanel = new GameObject("TimeOutPanel");
        multi._TimeOutPanel.SetActive(false);
        multi._TimeOutImg = new GameObject("TimeOutImg");
        multi._TimeOutImg.AddComponent<TimeOutImg_m>();
        multi.buttonSound = new GameObject("buttonSound");
        multi.buttonSound.AddComponent<AudioSource>();
        manager.SetActive(true);

        Time.RunFrame(fFrame);
        return multi;
    }

    /// <summary>
    /// A stage prefab: an inactive object that holds the stage's goal.
    /// </summary>
    static GameObject BuildStage(string sName)
    {
        GameObject stage = new GameObject(sName);
        stage.SetActive(false);
        stage.AddComponent<GoalInCheck>();
        return stage;
    }

    /// <summary>
    /// Sends the match start signal, delivers the goals to the stage that Awake placed, takes in
    /// the opponent's score, and runs the frames left of fSeconds (the first frame ran in
    /// StartMatch).
    /// </summary>
    public static void PlayMatch(int iGoals, int iEnemy, float fSeconds)
    {
        hDataManager.getInstance.bTimeCountStart = true;
        GameObject stage = Object.FindObjectOfType<GoalInCheck>().gameObject;
        Collider2D ball = new GameObject("ball").AddComponent<Collider2D>();
        for (int i = 0; i < iGoals; i++)
        {
            stage.SendMessage("OnTriggerEnter2D", ball);
        }
        hDataManager.getInstance.iEnemyScore = iEnemy;

        for (int i = 1; i < (int)Math.Round(fSeconds / fFrame); i++)
        {
            Time.RunFrame(fFrame);
        }
    }

    /// <summary>
    /// Presses a result or popup button; "opponent" is the opponent's rematch request arriving.
    /// </summary>
    public static void Press(MultiManager multi, string sButton)
    {
        switch (sButton)
        {
            case "exit": multi.ResultExitBt(); break;
            case "retry": multi.ResultRetryBt(); break;
            case "find": multi.ResultFindBt(); break;
            case "giveup": multi.pauseGiveUp(); break;
            case "opponent": hDataManager.getInstance.bRecvReMatch = true; break;
        }
    }

    static void PrintMatch(MultiManager multi, string sWhen)
    {
        hDataManager data = hDataManager.getInstance;
        Console.WriteLine(sWhen + ": coins " + data.iCoin + " | time left " + data.fLeftTime.ToString("0.00", CultureInfo.InvariantCulture)
            + " | timeScale " + Time.timeScale + " | result panel " + Shown(multi.ResultPanel_m)
            + " | time-out panel " + Shown(multi._TimeOutPanel) + " | scene " + SceneManager.GetActiveScene().buildIndex
            + " | rounds " + data.iReviewCount + " | bSendReMatch " + data.bSendReMatch + " | bMultiReStart " + data.bMultiReStart);
    }

    /// <summary>
    /// Sets the saved progress, builds the stage-two tile as the scene sets it (best score and
    /// stage number hidden, price shown), activates it and runs a frame.
    /// </summary>
    public static Stage_two_highScore BuildTile(int iOpenStage, int iBest)
    {
        hDataManager.getInstance.iOpenStage = iOpenStage;
        hDataManager.getInstance.iStageTwoMaxScore = iBest;

        GameObject tile = new GameObject("Stage_two");
        tile.SetActive(false);
        tile.AddComponent<Image>();
        Stage_two_highScore script = tile.AddComponent<Stage_two_highScore>();
        script.bestScore = new GameObject("bestScore");
        script.bestScore.AddComponent<Text>();
        script.bestScore.SetActive(false);
        script.StageNumText = new GameObject("StageNumText");
        script.StageNumText.SetActive(false);
        script.openPrice = new GameObject("openPrice");
        tile.SetActive(true);

        Time.RunFrame(fFrame);
        return script;
    }

    static string Shown(GameObject gameObject)
    {
        return gameObject.activeSelf == true ? "shown" : "hidden";
    }
}
