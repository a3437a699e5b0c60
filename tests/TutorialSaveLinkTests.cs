// Save and continue, tutorials, share links: as the player reaches them, plus the rules
// they rest on (the saved values, where tutorial windows open, a replaced window's stop).
using System;
using System.Linq;
using Xunit;

public class TutorialSaveLinkTests
{
    // Stage 2: Sword raised to Lv2 for money, Sword and Bow picked, one Sword out, then the menu:
    // music off and give up, which ends on the game over screen.
    static string GiveUpOnStage2(string saveDir = null)
    {
        Play.ToSquadPick(saveDir: saveDir);
        // "tap 0" selects the Sword's upgrade row and PayMoney raises it to Lv2; the wait of 6
        // builds up manpower for one Sword, Setting opens the menu, BGM turns the music off, and
        // Retry followed by Yes gives up.
        return Play.Do("drag 243 443 242 562", "tap Upgrade", "wait 0.5", "tap 0", "tap PayMoney", "tap CloseButton", "wait 0.5",
            "tap RightPage", "drag 243 443 310 562", "tap Start", "wait 6", "tap L_Sword", "wait 2",
            "tap Setting", "tap BGM", "tap Retry", "tap Yes", "wait 2");
    }

    [Fact]
    public void GivingUpSavesAndAfterARestartTheStagePageOffersContinueWithTheSquadAndMoney()
    {
        string save = Play.NewSaveDir();
        GiveUpOnStage2(save);
        Assert.Equal(GameManager.GameFlow.GameOver, Play.Flow);
        // The money left after the level purchase is kept so it can be compared after the reload.
        int money = StageData.Money;
        Assert.True(money < 600);   // the stage's start money less the level
        Play.Do("quit");

        // Start's output is joined with the commands' output, so the first screen after the
        // relaunch is searched too.
        string screen = Play.Start(saveDir: save) + Play.Do("tap Play", "wait 4");
        Assert.Contains("TextName: text \"Chicken Pass\"", screen);   // the last stage page
        Assert.Contains("button Continue", screen);
        // The BGM switch turned off in the menu comes back from the saved user data.
        Assert.False(UserData.Instance.get_setting_bgm());
        screen = Play.Do("tap Continue", "wait 3");
        Assert.Contains("L_Bow: sprite Job_L_Bow", screen);   // not in the first list page: the saved squad
        Assert.Contains("L_Sword: sprite Job_L_Sword, text \"Lv2\"", Play.Do("tap Mode"));
        Assert.Equal(money, StageData.Money);
        // The give-up counts as one game over in the restored stage save.
        Assert.Equal(1, StageData.GameOverNum);
    }

    [Fact]
    public void EverySavedValueComesBackInANewStart()
    {
        // One value of each kind that the user save and the stage save hold is set here, both
        // saves are written, and each value is checked again after a restart.
        string save = Play.NewSaveDir();
        Play.Start(saveDir: save);
        Play.Do("wait 1");
        UserData user = UserData.Instance;
        UserData.AddCristal(7);
        user.UnlockCharacter[3] = true;
        user.UnlockStage[1] = true;
        user.set_ClearStage(0);
        user.PointStage[0] = 120;
        user.DeadStage[0] = 4;
        user.set_setting_se(false);
        user.setSaveFlagIdx(UserData.FLAG_LV_10, true);
        user.SetLastSelectStageNo(2);
        // Money stands at 500 at this point, so the load must give back 555.
        StageData.AddMoney(55);
        StageData.setNowArea(1);
        StageSetting setting = StageManager.Instance.Setting;
        // Type 1 is set to level 3 and domestic entry 2 to level 2; the asserts read them back
        // through the getters using enum casts of the same numbers.
        setting.SetLevelNiwatori((charaBase.NiwatoriType)1, 3);
        setting.mDomesticLevels[2] = 2;
        StageData.ResultPoint = 9;
        StageData.ChickenNum = 5;
        StageData.ClearLvUp = 1;
        StageData.GameOverNum = 2;
        StageData.SelectedCharacter = new[] { 1, 0 };
        StageData.FrameUnlock[0] = true;
        user.SaveTo(SaveBase.SaveLocation.SaveData);
        // The user data and stage slot 1 are written by separate calls, and the stage values are
        // read only after LoadStage(1) runs on the new start.
        StageData.Instance.SaveStage(1);

        Play.Start(saveDir: save);
        Play.Do("wait 1");
        StageData.Instance.LoadStage(1);
        user = UserData.Instance;
        setting = StageManager.Instance.Setting;
        Assert.Equal(7, UserData.Cristal);
        Assert.True(user.isUnlockCharacter((charaBase.NiwatoriType)3));
        Assert.True(user.UnlockStage[1] && user.get_ClearStage(0));
        Assert.Equal(new[] { 120, 4 }, new[] { user.PointStage[0], user.DeadStage[0] });
        Assert.False(user.get_setting_se());
        Assert.True(user.getSaveFlagIdx(UserData.FLAG_LV_10));
        Assert.Equal(2, user.GetLastSelectStageNo());
        Assert.Equal(555, StageData.Money);
        Assert.Equal(new[] { 1, 3, 2 }, new[] { StageData.getNowArea(),
            setting.GetNiwatoriLevel((charaBase.NiwatoriType)1), setting.GetDomesticLevels((StageManager.DomesticStatus)2) });
        Assert.Equal(new[] { 9, 5, 1, 2 }, new[] { StageData.ResultPoint, StageData.ChickenNum, StageData.ClearLvUp, StageData.GameOverNum });
        Assert.Equal(new[] { 1, 0 }, StageData.SelectedCharacter);
        Assert.True(StageData.FrameUnlock[0]);
    }

    [Fact]
    public void TheTutorialStageStopsForItsWindowsAndStepsThroughThePickTutorial()
    {
        Play.Start();
        // NewGame on stage 1 plays the three-picture story, and after it the squad pick shows its
        // tutorial message and the "?" icon.
        string screen = Play.Do("tap Play", "wait 4", "tap NewGame", "wait 2",
            "touch 480 320", "wait 1.5", "touch 480 320", "wait 1.5", "touch 480 320", "wait 3");
        Assert.Contains("QIcon: sprite Tuto_QIcon, button ok", screen);
        Assert.Contains("Msg: text \"Let's pick the chickens for your squad!\"", screen);
        // the "?" opens the picture, which holds the game until its ok
        Assert.Contains("Tuto_CharaSelect(Clone): sprite Tuto_CharaSelect, button ok", Play.Do("tap QIcon", "wait 2"));
        Assert.True(GameManager.isTutoStop());
        // A leading "- " in the printed output marks an object that was removed, which here is the
        // closed picture.
        Assert.Contains("- Tuto_CharaSelect(Clone)", Play.Do("tap ok", "wait 2"));
        Assert.False(GameManager.isTutoStop());
        // the pick tutorial: a touch, the Sword onto a slot, a page arrow, a touch
        Assert.Contains("Msg: text \"First, touch the Sword Chicken!\"", Play.Do("touch 480 320", "wait 1"));
        Assert.Contains("Msg: text \"The arrows show other chickens. Try one!\"", Play.Do("drag 243 443 242 562", "wait 1"));
        Assert.Contains("Msg: text \"When you are ready, press Start to fight!\"", Play.Do("tap RightPage", "wait 1"));
        Assert.Contains("- Msg:", Play.Do("touch 480 320", "wait 2"));
        // the battle opens its window; the first Sword out passes the marker, which opens its own
        Assert.Contains("QIcon: sprite Tuto_QIcon, button ok", Play.Do("tap Start", "wait 3"));
        // The Sword walks for 5 seconds and passes the marker, and the marker's object is removed.
        Assert.Contains("- TutoFlag_Move(Clone)", Play.Do("tap L_Sword", "wait 5"));
        Assert.Contains("Tuto_Moving(Clone): sprite Tuto_Moving, button ok", Play.Do("tap QIcon", "wait 2"));
        Assert.True(GameManager.isTutoStop());
        Play.Do("touch 480 320", "wait 2");   // any touch also ends it
        Assert.False(GameManager.isTutoStop());
    }

    [Fact]
    public void AnotherUnitSlidUpDuringThePickTutorialLeavesTheRestOfTheListInPlace()
    {
        Play.Start();
        UserData.Instance.AllUnlockDebug();   // the Axe and the Ninja too
        Play.Do("tap Play", "wait 4", "tap NewGame", "wait 2", "touch 480 320", "wait 1.5", "touch 480 320", "wait 1.5",
            "touch 480 320", "wait 3", "tap QIcon", "wait 2", "tap ok", "wait 2", "touch 480 320", "wait 1");
        // A drag that ends away from the slot points used in the other tests keeps the step open
        // and shows the hint to slide the unit into a slot.
        Assert.Contains("Msg: text \"Slide it up into a squad slot!\"", Play.Do("drag 243 443 243 300", "wait 1"));
        string screen = Play.Do("drag 310 443 242 562", "wait 1");   // the Axe, not the Sword
        Assert.Contains("Start: sprite Button_Start, button Start", screen);
        // Filling the slot with a unit other than the tutorial's Sword still brings up Start, and
        // no list entry such as the Ninja's is removed.
        Assert.DoesNotContain("- M_Ninja", screen);
    }

    [Fact]
    public void ASecondStageDataLeavesTheSquadAsItWas()
    {
        Play.ToBattle();
        // AddComponent sets up a second StageData in the middle of the battle, and the squad array
        // must still hold the Sword and then the Bow.
        new UnityEngine.GameObject("StageData").AddComponent<StageData>();
        Assert.Equal(new[] { 0, 1 }, StageData.SelectedCharacter.Take(2));
    }

    [Fact]
    public void TutorialWindowsOpenOnlyOnATutorialStageExceptTheMaxLevelOne()
    {
        Play.Start();
        Play.Do("tap Play", "wait 4", "tap Right", "wait 1");
        // Stage 2 is not a tutorial stage, so getnowStageCuto is false.
        Assert.False(UserData.Instance.getnowStageCuto());
        Assert.Null(UIManager.Instance.CreateUI_Tutowindow("Tuto_Shop"));
        // An ordinary tutorial window returns null on this stage, while Tuto_LvMax opens anyway.
        Assert.NotNull(UIManager.Instance.CreateUI_Tutowindow("Tuto_LvMax"));
    }

    [Fact]
    public void AWindowOpenedOverOneThatHoldsTheGameLetsTheGameGoOn()
    {
        Play.Start();
        Play.Do("tap Play", "wait 4");
        // The window is opened directly on stage select, and tapping its QIcon opens the picture
        // that holds the game.
        UIManager.Instance.CreateUI_Tutowindow("Tuto_Result");
        Play.Do("wait 1", "tap QIcon", "wait 0.3");
        Assert.True(GameManager.isTutoStop());
        UIManager.Instance.CreateUI_Tutowindow("Tuto_Update");
        // Opening a second window removes the first one, and the stop that the first one held ends
        // with it.
        Assert.Contains("- Tuto_Result(Clone)", Play.Do("wait 1"));
        Assert.False(GameManager.isTutoStop());
    }

    [Fact]
    public void EachSharePressOpensOneLinkWithTheScoreAndChickens()
    {
        Play.Start();
        string home = Play.Do("tap Home");
        // Home opens exactly one thing: a call carrying the site address.
        Assert.Single(Opened(home));
        Assert.Contains("open: call set_gotoUrlHp(http://", home);

        GiveUpOnStage2();
        string[] tweet = Opened(Play.Do("tap Twitter"));
        Assert.Single(tweet);
        Assert.StartsWith("open: url https://twitter.com/intent/tweet?text=", tweet[0]);
        // A "+" stands for a space in the query, so it is swapped before unescaping, since
        // UnescapeDataString leaves "+" as it is.
        string text = Uri.UnescapeDataString(tweet[0].Replace('+', ' '));
        // The tweet text carries StageData's result point and chicken count inside its Japanese
        // phrase.
        Assert.Contains("点数" + StageData.getResultPoint() + "点獲得！" + StageData.getChicken() + "匹", text);
        string[] facebook = Opened(Play.Do("tap Facebook"));
        // Facebook shares Library.ANDROID_URL, with exactly one link for the press.
        Assert.Equal(new[] { "open: url http://www.facebook.com/sharer/sharer.php?u=" + Library.ANDROID_URL }, facebook);
    }

    static string[] Opened(string printed)
    {
        // Keeps the lines that start with "open: ", one for each link or call the game opened.
        return printed.Split('\n').Where(l => l.StartsWith("open: ")).ToArray();
    }
}
