/*
 * Exercises the online match flow end to end: each test starts a match with Program.StartMatch,
 * plays it with Program.PlayMatch, presses buttons with Program.Press, then checks coins, the
 * shared hDataManager flags, Time.timeScale, the active scene and the captured printout. Because
 * hDataManager.getInstance and Console are process-wide, the constructor resets them before every
 * test and the assembly attribute stops tests running at once. Count proves a sound or message
 * happened exactly as often as expected. The last test runs the built example as two processes to
 * check that saved progress survives a restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in for Unity and hDataManager are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the online match scripts do, then the rules they rest on. Each scene
/// is built and run with the example's own code.
/// </summary>
public class MatchTests
{
    /// <summary>
    /// The exact lines printed when the match sends these messages; counting them shows a button
    /// sent its message exactly once.
    /// </summary>
    const string sMessage506 = "JniMessage(506, 0, 0)";
    const string sMessage508 = "JniMessage(508, 0, 0)";
    /// <summary>
    /// The newline makes this match only a whole line, so a line such as "[sound] 12" is not
    /// counted as a button sound.
    /// </summary>
    static readonly string sButtonSound = "[sound] 1" + Environment.NewLine;
    /// <summary>
    /// xUnit builds a new instance for every test, so each test's printout starts empty.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Each test starts in a freshly loaded scene, with time running, a used-up round time and
    /// its own printout.
    /// </summary>
    public MatchTests()
    {
        SceneManager.LoadScene(0);
        Time.timeScale = 1f;
        hDataManager.getInstance.fLeftTime = 0f;
        hDataManager.getInstance.bMultiReStart = false;
        // Starting true lets tests see a button clear it, as Exit and GiveUp do, or leave it set,
        // as a refused retry does.
        hDataManager.getInstance.bIsPopup = true;
        Console.SetOut(output);
    }

    /// <summary>
    /// Splitting gives one more piece than there are matches: "a X b X" splits into three pieces,
    /// giving 2, and empty output gives 0.
    /// </summary>
    int Count(string sText)
    {
        return output.ToString().Split(sText).Length - 1;
    }

    /// <summary>
    /// The rows show both outcomes: for stage 3 an almost spent time of 1 becomes 45, while for
    /// stage 7, which places stage_five, 30 is kept.
    /// </summary>
    [Theory]
    [InlineData(3, 1f, "stage_three(Clone)", 45f)]
    [InlineData(7, 30f, "stage_five(Clone)", 30f)]
    public void SetUp_PlacesTheStageSavesTheRoundAndClearsTheLastRound(int iStage, float fLeftTime, string sStage, float fExpectedTime)
    {
        // Read before starting, because PlayerPrefs keeps the counter from earlier tests and only
        // the increase by one is checked.
        int iRounds = hDataManager.getInstance.iReviewCount;
        hDataManager.getInstance.iEnemyScore = 5;
        hDataManager.getInstance.bSendReMatch = true;
        hDataManager.getInstance.bRecvReMatch = true;
        hDataManager.getInstance.fLeftTime = fLeftTime;

        // The last argument is the starting coin total, which later tests show is left unchanged
        // when nothing is paid.
        Program.StartMatch(iStage, false, 0, 0);

        Assert.Equal(sStage, Object.FindObjectOfType<GoalInCheck>().gameObject.name);
        Assert.Equal(iRounds + 1, PlayerPrefs.GetInt("iReviewCount", -1));
        Assert.Equal(0, hDataManager.getInstance.iEnemyScore);
        Assert.False(hDataManager.getInstance.bSendReMatch);
        Assert.False(hDataManager.getInstance.bRecvReMatch);
        Assert.Equal(fExpectedTime, hDataManager.getInstance.fLeftTime);
    }

    [Fact]
    public void Countdown_WarnsEachSecondUnderTenThenTimesOutIntoTheResult()
    {
        MultiManager multi = Program.StartMatch(1, false, 0, 0);
        // The arguments are our goals, the enemy's goals and the seconds played; 45.5 seconds is
        // enough for the round to time out.
        Program.PlayMatch(0, 0, 45.5f);

        Assert.Equal(10, Count("[sound] 12"));
        Assert.Equal(1, Count("[sound] 9"));
        Assert.False(hDataManager.getInstance.bTimeCountStart);
        Assert.True(multi._TimeOutPanel.activeSelf);
        Assert.False(multi.ResultPanel_m.activeSelf);

        // The timeout panel gives way to the result panel only after frames pass, and showing the
        // result leaves the time scale at 0.
        for (int i = 0; i < 60; i++)
        {
            Time.RunFrame(Program.fFrame);
        }
        Assert.False(multi._TimeOutPanel.activeSelf);
        Assert.True(multi.ResultPanel_m.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Exit_PaysTheWinSends506AndReturnsToScene3()
    {
        MultiManager multi = Program.StartMatch(3, false, 4, 100);
        Program.PlayMatch(2, 1, 47f);

        Program.Press(multi, "exit");

        // The starting 100 coins plus the payout of 11300 for the 2-1 win.
        Assert.Equal(100 + 11300, hDataManager.getInstance.iCoin);
        Assert.Equal(1, Count(sButtonSound));
        Assert.Equal(1, Count(sMessage506));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(hDataManager.getInstance.bIsPopup);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Compared with Exit, the same 2-1 win pays 22600 in an event match, twice 11300; a 1-1 draw
    /// pays 5000 and a 0-1 loss nothing.
    /// </summary>
    [Theory]
    [InlineData(true, 2, 1, 22600)]
    [InlineData(false, 1, 1, 5000)]
    [InlineData(false, 0, 1, 0)]
    public void Scoring_GoalsAgainstTheEnemyScoreDecideThePayout(bool bEvent, int iGoals, int iEnemy, int iPayout)
    {
        MultiManager multi = Program.StartMatch(3, bEvent, 4, 0);
        Program.PlayMatch(iGoals, iEnemy, 47f);

        Program.Press(multi, "exit");

        Assert.Equal(iPayout, hDataManager.getInstance.iCoin);
    }

    [Fact]
    public void Retry_WithTheOpponentsRequestIn_PaysChargesTheFeeAndLoadsScene5()
    {
        MultiManager multi = Program.StartMatch(1, false, 0, 0);
        Program.PlayMatch(1, 0, 47f);

        // The opponent's request arrives first, so the retry below starts the rematch instead of
        // waiting.
        Program.Press(multi, "opponent");
        Program.Press(multi, "retry");

        // The 1-0 win pays 1000, as Find shows, and the rematch then takes 500.
        Assert.Equal(1000 - 500, hDataManager.getInstance.iCoin);
        Assert.Equal(1, Count(sMessage508));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Retry_AFirstRequestSends508OnceAndWaits()
    {
        MultiManager multi = Program.StartMatch(1, false, 0, 0);
        Program.PlayMatch(0, 0, 47f);

        Program.Press(multi, "retry");
        // The second press is ignored: only one sound and one message follow, and the scene stays
        // 0.
        Program.Press(multi, "retry");

        Assert.Equal(1, Count(sButtonSound));
        Assert.Equal(1, Count(sMessage508));
        Assert.True(hDataManager.getInstance.bSendReMatch);
        Assert.False(hDataManager.getInstance.bIsPopup);
        Assert.Equal(0, hDataManager.getInstance.iCoin);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Retry_ALossWithoutTheFeeChangesNothing()
    {
        MultiManager multi = Program.StartMatch(2, false, 0, 999);
        Program.PlayMatch(0, 1, 47f);

        Program.Press(multi, "opponent");
        // Even with the opponent's request in, this retry is refused: coins, flags and scene stay
        // as they were and no sound plays.
        Program.Press(multi, "retry");

        Assert.Equal(999, hDataManager.getInstance.iCoin);
        Assert.Equal(0, Count(sButtonSound));
        Assert.Equal(0, Count(sMessage508));
        Assert.False(hDataManager.getInstance.bSendReMatch);
        Assert.True(hDataManager.getInstance.bIsPopup);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Find_PaysSends506AndAsksScene3ForANewOpponent()
    {
        MultiManager multi = Program.StartMatch(1, false, 0, 0);
        Program.PlayMatch(1, 0, 47f);

        Program.Press(multi, "find");

        Assert.Equal(1000, hDataManager.getInstance.iCoin);
        Assert.Equal(1, Count(sMessage506));
        Assert.True(hDataManager.getInstance.bMultiReStart);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void GiveUp_MidRoundPaysNothingSends506AndLoadsScene3()
    {
        MultiManager multi = Program.StartMatch(1, false, 0, 50);
        Program.PlayMatch(1, 0, 10f);
        // Time is frozen first, so the final assert shows that giving up restores it to 1.
        Time.timeScale = 0f;

        Program.Press(multi, "giveup");

        Assert.Equal(50, hDataManager.getInstance.iCoin);
        Assert.Equal(1, Count(sButtonSound));
        Assert.Equal(1, Count(sMessage506));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(hDataManager.getInstance.bIsPopup);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Tile_ShowsTheBestScoreOnceStageTwoIsOpen()
    {
        Stage_two_highScore tile = Program.BuildTile(1, 1234);

        Assert.False(tile.bestScore.activeSelf);
        Assert.True(tile.openPrice.activeSelf);
        Assert.Null(tile.GetComponent<Image>().sprite);

        hDataManager.getInstance.iOpenStage = 2;
        // Turning the tile off and on makes it check the open stage again after iOpenStage
        // changes.
        tile.gameObject.SetActive(false);
        tile.gameObject.SetActive(true);

        Assert.True(tile.bestScore.activeSelf);
        Assert.True(tile.StageNumText.activeSelf);
        Assert.False(tile.openPrice.activeSelf);
        Assert.Equal("1234", tile.bestScore.GetComponent<Text>().text);
        Assert.Equal("box_challenge_bt_socore", tile.GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// Runs the example twice as separate programs. The second reads back the round counter that
    /// the first saved, and the first starts, with nothing saved, with the sound on.
    /// </summary>
    [Fact]
    public void SavedProgress_IsReadBackAtTheNextStart()
    {
        // With no saved file the first run starts from nothing, so its round counter reads 1 and
        // the second run's reads 2.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));

        string sFirst = RunExample("match 1 0 0 0 0 0 1 giveup");
        string sSecond = RunExample("match 1 0 0 0 0 0 1");

        Assert.Contains(sButtonSound, sFirst);
        Assert.Contains("| rounds 1 |", sFirst);
        Assert.Contains("| rounds 2 |", sSecond);
    }

    static string RunExample(string sArgs)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " " + sArgs);
        start.RedirectStandardOutput = true;
        using (Process process = Process.Start(start))
        {
            // The output is read to the end before waiting, so a child blocked on a full pipe
            // cannot hang the test.
            string sOutput = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // Any nonzero exit code fails the test before its output is checked.
            Assert.Equal(0, process.ExitCode);
            return sOutput;
        }
    }
}
