// Time stop and pause menu, the ads banner, sound: in a stage 2 battle as the player reaches it.
using System.Linq;
using StandIn;
using Xunit;

public class PauseSoundAdTests
{
    [Fact]
    public void PushTimeStopsEveryUnitUnderTheTimeStopTextAndAgainResumes()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap L_Sword", "wait 1");
        Assert.Contains("TimeStr(Clone): sprite TimeStop", Play.Do("tap PushTime"));
        // While time is stopped, no unit line shows in what is printed over two seconds.
        Assert.DoesNotContain("unit ", Play.Do("wait 2"));
        string screen = Play.Do("tap PushTime", "wait 2");
        // The leading dash marks the time stop text leaving the screen, and the chicken shows
        // again.
        Assert.Contains("- TimeStr(Clone)", screen);
        Assert.Contains("unit L_Sword player", screen);
    }

    [Fact]
    public void PauseMenuStopsTheGameFlipsBgmAndSeAndCloseResumesAndSavesThem()
    {
        string save = Play.NewSaveDir();
        Play.ToBattle(saveDir: save);
        string screen = Play.Do("tap Setting");
        Assert.Contains("BGM_Buttom: sprite CommonSlide_On, button BGM", screen);
        // The settings panel stops the game as soon as it opens.
        Assert.True(GameManager.isGameStop());
        screen = Play.Do("tap BGM", "tap SE");
        Assert.Contains("BGM_Buttom: sprite CommonSlide_Off", screen);
        Assert.Contains("SE_Buttom: sprite CommonSlide_Off", screen);
        // Muted music keeps playing; only its sound is off.
        Assert.Contains("BGM: playing bgm_warNormal (muted)", screen);
        Assert.Contains("button Setting", Play.Do("tap CloseButton"));
        Assert.False(GameManager.isGameStop());

        // A new start from the same save folder plays the menu music muted, so the BGM setting was
        // saved on close.
        Assert.Contains("BGM: playing bgm_Menu (muted)", Play.Start(saveDir: save) + Play.Do("wait 1"));
        Play.ToBattle(saveDir: save);
        // The SE setting comes back as well in the next battle.
        Assert.Contains("SE_Buttom: sprite CommonSlide_Off", Play.Do("tap Setting"));
    }

    [Fact]
    public void RetryAsksAndYesLeavesNoDialogBehindTheGameOverMenu()
    {
        Play.ToBattle();
        Play.Do("tap Setting");
        Assert.Contains("TextComment: text \"Give up this battle?\"", Play.Do("tap Retry"));
        // No closes the question and leaves the game in play.
        Assert.Contains("Retry: sprite Button_Retry, button Retry", Play.Do("tap No"));
        Assert.Equal(GameManager.GameFlow.GamePlay, Play.Flow);
        Assert.Contains("button PayRetryButton", Play.Do("tap Retry", "tap Yes", "wait 1"));
        Assert.Equal(GameManager.GameFlow.GameOver, Play.Flow);
        // Yes ends the battle in game over, and no yes-no dialog object is left behind.
        Assert.DoesNotContain(Host.Objects, g => g.GetComponent<UIYesNo>() != null);
        string screen = Play.Do("tap PayRetryButton", "wait 2");
        Assert.Contains("button Start", screen);
        // Retrying from game over goes back to the squad pick with no question text left.
        Assert.DoesNotContain("TextComment", screen);
    }

    [Fact]
    public void TheBannerShowsWhileTimeStoppedOrPausedInPlayAndHidesOtherwise()
    {
        Play.ToBattle();
        Assert.Contains("ad: hidden", Play.Do("screen"));
        // Each PushTime tap flips the banner: shown while time is stopped, hidden once play
        // resumes.
        Assert.Contains("ad: shown", Play.Do("tap PushTime"));
        Assert.Contains("ad: hidden", Play.Do("tap PushTime"));
        Assert.Contains("ad: shown", Play.Do("tap Setting"));
        // End from the pause menu leads to stage select, where the banner is hidden.
        string screen = Play.Do("tap End", "wait 2");
        Assert.Equal(GameManager.GameFlow.StageSelect, Play.Flow);
        Assert.Contains("ad: hidden", screen);
        Assert.Contains("button NewGame", screen);
    }

    [Fact]
    public void AfterCrystalsWereBoughtTheBannerNeverShows()
    {
        Play.ToSquadPick();
        Play.Do("drag 243 443 242 562", "tap Upgrade", "wait 0.5", "tap Market", "wait 1", "tap Swiche1", "wait 0.5");
        // The purchase result reaches the listener between the buy tap and closing the market.
        // After that the crystal count is 50.
        IABAndroidEventListener.SetResult("100");
        Play.Do("wait 0.5", "tap CloseButton", "wait 0.3", "tap CloseButton", "wait 0.5", "tap Start", "wait 1");
        Assert.Equal(50, UserData.Cristal);
        // Once crystals were bought, neither time stop nor the pause menu shows the banner.
        Assert.DoesNotContain("ad: shown", Play.Do("tap PushTime", "tap PushTime", "tap Setting"));
    }

    [Fact]
    public void EachScreenHasItsMusicAndUnitsMakeTheirSounds()
    {
        Assert.Contains("sound: bgm_Menu", Play.Start());
        Play.Do("tap Play", "wait 4");
        Assert.Contains("- BGM: playing bgm_Menu", Play.Do("tap Story", "wait 1"));   // the story is silent
        // Three touches page through the story and back to the menu music.
        Assert.Contains("sound: bgm_Menu", Play.Do("touch 480 320", "wait 1.5", "touch 480 320", "wait 1.5", "touch 480 320", "wait 2"));
        Assert.Contains("sound: bgm_warNormal", Play.ToSquadPick());   // the battle's, from the squad pick on
        Assert.Contains("sound: sound_create", Play.Do("drag 243 443 242 562", "tap Start", "wait 5", "tap L_Sword"));
    }

    [Fact]
    public void TheLastAreaOfAStageHasTheFinalMusic()
    {
        string save = Play.NewSaveDir();
        Play.ToBattle(saveDir: save);
        // Puts the current area on the stage's last one and writes it to stage slot 1, so Continue
        // after a fresh start resumes there.
        StageData.setNowArea((int)MapArea.Instance.EndArea - 1);
        StageData.Instance.SaveStage(1);
        Play.Start(saveDir: save);
        Play.Do("tap Play", "wait 4", "tap Right", "wait 1");
        Assert.Contains("sound: bgm_warFinal", Play.Do("tap Continue", "wait 3"));
    }

    [Fact]
    public void AtMostThreeSoundEffectsPlayAtOnceUnlessSpecial()
    {
        Play.ToBattle();   // the menu music made way for the battle's
        // Four plain plays of the same effect give only three; the special flag lets sound_down2
        // through despite the cap.
        for (int i = 0; i < 4; i++) Library.soundPlay("sound_ok");
        Library.soundPlay("sound_down2", true);
        string screen = Play.Do("wait 0.1");
        Assert.Equal(3, screen.Split('\n').Count(l => l == "sound: sound_ok"));
        Assert.Contains("sound: sound_down2", screen);
        // Once the earlier plays are out, a plain effect plays again.
        Library.soundPlay("sound_ok");
        Assert.Contains("sound: sound_ok", Play.Do("wait 0.1"));
    }

    [Fact]
    public void WithTheSettingsOffNoEffectPlaysAndNewMusicStartsMuted()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap Setting", "tap BGM", "tap SE", "tap CloseButton");
        // With both settings off, a new chicken still comes out, but without its create sound.
        string screen = Play.Do("tap L_Sword");
        Assert.Contains("unit L_Sword player", screen);
        Assert.DoesNotContain("sound: sound_create", screen);
        // Music that starts after the settings were turned off, here the menu's on leaving the
        // battle, starts muted.
        Assert.Contains("BGM: playing bgm_Menu (muted)", Play.Do("tap Setting", "tap End", "wait 2"));
    }
}
