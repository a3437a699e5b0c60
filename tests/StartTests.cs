// Boot, stage select, story: through GameManager as the player starts it.
using System.IO;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Shared setup for tests that begin on stage select: boot, tap Play, then wait long enough for
    /// the logo to end without any touches.
    /// </summary>
    static void ToStageSelect()
    {
        Play.Start();
        Play.Do("tap Play", "wait 3");
        Assert.Equal(GameManager.GameFlow.StageSelect, Play.Flow);
    }

    [Fact]
    public void BootGoesFromWebMenuThroughLogoToStageSelectWithMenuMusic()
    {
        // Start returns what the first frame printed, so the flow name and the music cue can be
        // checked straight away.
        string first = Play.Start();
        Assert.Contains("flow: WebMenu", first);
        Assert.Contains("sound: bgm_Menu", first);
        Play.Do("tap Play");
        Assert.Equal(GameManager.GameFlow.Logo, Play.Flow);
        // a touch skips each step of the logo
        Play.Do("touch 10 10", "wait 0.3", "touch 10 10", "wait 0.3", "touch 10 10", "wait 0.3");
        Assert.Equal(GameManager.GameFlow.StageSelect, Play.Flow);
    }

    [Fact]
    public void StageSelectPagesThroughTheStagesAndRemembersTheChoice()
    {
        ToStageSelect();
        string screen = Play.Do("screen");
        Assert.Contains("TextName: text \"The First Meadow\"", screen);
        Assert.Contains("TextNo: text \"Stage1\"", screen);
        // Stage 1 has no second star, while the next page does show one, so the star row changes
        // with each stage page.
        Assert.DoesNotContain("Star2:", screen);
        screen = Play.Do("tap Right", "screen");
        Assert.Contains("TextName: text \"Chicken Pass\"", screen);
        Assert.Contains("Star2: sprite Star", screen);
        screen = Play.Do("tap Left", "screen");
        Assert.Contains("TextName: text \"The First Meadow\"", screen);
        Play.Do("tap Right", "tap NewGame", "wait 1");
        // The pages go Right, Left, then Right again, which ends on the second page, and its
        // stored number is 1, so the last selected stage is counted from zero.
        Assert.Equal(1, UserData.Instance.GetLastSelectStageNo());
    }

    [Fact]
    public void ContinueShowsOnlyWithASaveAndRestoresThatStagesSave()
    {
        string save = Play.NewSaveDir();
        Play.Start(saveDir: save);
        Play.Do("tap Play", "wait 3");
        Assert.DoesNotContain("Continue", Play.Do("tap Right", "screen"));
        // Two stage saves are written straight into the save folder, slot 0 with area 1 and slot 1
        // with area 2, so the later restore shows which slot was loaded; InitStageData runs
        // between them so each save holds only its own area.
        StageData.InitStageData();
        StageData.setNowArea(1);
        StageData.Instance.SaveStage(0);
        StageData.InitStageData();
        StageData.setNowArea(2);
        StageData.Instance.SaveStage(1);

        // The game restarts over the same folder, as a relaunch would, before the stage select is
        // checked for the saves.
        Play.Start(saveDir: save);
        Play.Do("tap Play", "wait 3");
        Play.Do("tap Right");
        Assert.Contains("button Continue", Play.Do("screen"));
        Play.Do("tap Right");
        Assert.DoesNotContain("button Continue", Play.Do("screen"));   // stage 3 has no save
        Play.Do("tap Left", "tap Continue", "wait 2");
        Assert.Equal(2, StageData.getNowArea());   // not stage 1's save, which its page reads
        // getnowStage is also counted from zero, so the second page is 1.
        Assert.Equal(1, UserData.Instance.getnowStage());
    }

    [Fact]
    public void StoryAdvancesOnTouchesAndClosesBackToStageSelect()
    {
        ToStageSelect();
        string screen = Play.Do("tap Story", "wait 1");
        Assert.Contains("Story1", screen);
        Assert.DoesNotContain("Story2", screen);
        // Each touch moves to the next story picture, and the 1.5 wait gives it time to show.
        Assert.Contains("Story2", Play.Do("touch 480 320", "wait 1.5"));
        Play.Do("touch 480 320", "wait 1.5", "touch 480 320", "wait 2");
        // After the last picture the story closes and the flow goes back to stage select.
        Assert.Equal(GameManager.GameFlow.StageSelect, Play.Flow);
        screen = Play.Do("screen");
        Assert.DoesNotContain("sprite Story_", screen);
        // Stage select is back on page one, so stage 2's second star is absent.
        Assert.DoesNotContain("Star2:", screen);
    }

    [Fact]
    public void NewGameOnTheTutorialStageOpensTheStoryThenGameInit()
    {
        ToStageSelect();
        Play.Do("tap NewGame", "wait 2");
        // Stage 1 is the tutorial stage, so NewGame shows the story before play begins.
        Assert.Equal(GameManager.GameFlow.Story, Play.Flow);
        Play.Do("touch 480 320", "wait 1.5", "touch 480 320", "wait 1.5", "touch 480 320", "wait 2");
        Assert.Equal(GameManager.GameFlow.GamePlay, Play.Flow);   // GameInit loaded stage 1 and began it
        // getnowStageNumber reads 1 for the first stage, unlike getnowStage, which is counted from
        // zero.
        Assert.Equal(1, UserData.Instance.getnowStageNumber());
    }
}
