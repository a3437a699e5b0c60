// Unlocking units and slots, upgrades, the crystal shop: through UICharacter, UIUpgrade,
// UIYesNo and UIShop as the player reaches them (stage 2, the squad pick's Upgrade button).
using System.IO;
using Xunit;
using static charaBase;

public class UpgradeTests
{
    // Sword chicken in the first slot, then the squad pick's Upgrade button.
    static string ToUpgrade(string saveDir = null)
    {
        Play.ToSquadPick(saveDir: saveDir);
        return Play.Do("drag 243 443 242 562", "tap Upgrade", "wait 0.5");
    }

    [Fact]
    public void PayingMoneyRaisesAUnitForItsShownCostAndTheNextSpawnHasTheNewLevel()
    {
        ToUpgrade();
        // "tap 0" selects the first upgrade row, the Sword's, whose cost at Lv1 is 100.
        Assert.Contains("TextMoneyCost: text \"100\"", Play.Do("tap 0"));
        string screen = Play.Do("tap PayMoney");
        // 600 start money less 100 leaves 500.
        Assert.Contains("TextMoney: text \"500\"", screen);
        Assert.Contains("TextLevel: text \"Lv 2\"", screen);
        // The next level costs 110, which is 10 more than the first.
        Assert.Contains("TextMoneyCost: text \"110\"", screen);
        // the squad pick's Level mode shows it too
        Assert.Contains("L_Sword: sprite Job_L_Sword, text \"Lv2\"", Play.Do("tap CloseButton", "wait 0.5", "tap Mode"));
        // The Sword spawned after the purchase has 110 life.
        Assert.Contains("unit L_Sword player cell 3,4 life 110/110", Play.Do("tap Start", "wait 5", "tap L_Sword"));
    }

    [Fact]
    public void FarmingPaidInCrystalsRaisesTheManpowerIncome()
    {
        ToUpgrade();
        // Crystals are added directly, because a fresh save folder starts with none.
        UserData.AddCristal(10);
        string screen = Play.Do("tap Domestic", "tap Farming");
        Assert.Contains("TextCristalCost: text \"1\"", screen);
        // Farming raises the income from +9 to +10.
        Assert.Contains("TextDomesticValue: text \"+9 > +10\"", screen);
        screen = Play.Do("tap PayCristal");
        Assert.Contains("TextCristal: text \"9\"", screen);
        Assert.Contains("TextFarmingLevel: text \"Lv2\"", screen);
        // The purchase was paid in crystals, so money stays at the stage's starting 600.
        Assert.Equal(600, StageData.Money);
        // The battle bar's income now reads +10 instead of +9.
        Assert.Contains("TextManpower: text \"50(+10)\"", Play.Do("tap CloseButton", "wait 0.5", "tap Start", "wait 1"));
    }

    [Fact]
    public void DefenseRaisesThePlayerCastlesLifeWhenTheAreaBegins()
    {
        ToUpgrade();
        Play.Do("tap Domestic", "tap Defense", "tap PayMoney", "tap PayMoney", "tap CloseButton", "wait 0.5", "tap Start", "wait 1");
        // Giving up and then paying the retry begins the area again, and that is when the castle
        // reads the Defense level.
        string screen = Play.Do("tap Setting", "tap Retry", "tap Yes", "wait 1", "tap PayRetryButton", "wait 2");
        Assert.Contains("castle(Clone): anim Castle, unit castle player cell 2,3 life 1700/1700", screen);   // 1500 + 2000 x 10%
    }

    [Fact]
    public void BarracksRiseStepByStepToTheirMaximumAndThenThePayButtonsRefuse()
    {
        ToUpgrade();
        // AddMoney is given the difference, so money is exactly 29000 whatever the stage started
        // with.
        StageData.AddMoney(29000 - StageData.Money);
        UserData.AddCristal(10);
        Play.Do("tap Domestic", "tap Barracks");
        // Under the cost rule noted below, the 17 payments from Lv1 to Lv18 add up to 8500 + 3600
        // + 16800 = 28900, which leaves 100 of the 29000.
        for (int i = 0; i < 17; i++) Play.Do("tap PayMoney");
        string screen = Play.Do("screen");
        Assert.Contains("TextBarracksLevel: text \"Lv18\"", screen);
        Assert.Contains("TextDomesticValue: text \"MAX\"", screen);
        Assert.Equal(100, StageData.Money);   // 100+50n per level, +300 from the 6th, +2400 from the 11th
        // At MAX both pay buttons only play the cancel sound and take nothing.
        Assert.Contains("sound: sound_cancell", Play.Do("tap PayMoney", "tap PayCristal"));
        Assert.Equal(100, StageData.Money);
        Assert.Equal(10, UserData.Cristal);
        // The stored Soldier level is 17 while the screen shows Lv18, so the label is one above
        // the stored number.
        Assert.Equal(17, StageManager.Instance.Setting.GetDomesticLevels(StageManager.DomesticStatus.Soldier));
    }

    [Fact]
    public void WithoutEnoughMoneyOrCrystalsNothingIsPaid()
    {
        ToUpgrade();
        // 600 - 550 leaves 50, which is below the Sword's cost of 100.
        StageData.AddMoney(-550);
        string screen = Play.Do("tap 0", "tap PayMoney", "tap PayCristal");
        Assert.Contains("PayMoney: sprite CommonButton2_Down", screen);
        Assert.Contains("sound: sound_cancell", screen);
        Assert.DoesNotContain("Lv 2", screen);
        Assert.Equal(50, StageData.Money);
        // The stored level stays at 0, the value of a unit that was never raised.
        Assert.Equal(0, StageManager.Instance.Setting.GetNiwatoriLevel(NiwatoriType.L_Sword));
    }

    [Fact]
    public void UnlockingAUnitAsksItsCrystalsOffersTheShopThenUnlocksItAndSaves()
    {
        string save = Play.NewSaveDir();
        Play.ToSquadPick(saveDir: save);
        // Tapping the locked Axe and then Unlock opens a dialog that asks for 3 crystals while
        // none are held.
        string screen = Play.Do("tap L_Axe", "wait 0.3", "tap Unlock", "wait 0.3");
        Assert.Contains("TextComment: text \"To unlock this unit    x3 is required.\"", screen);
        Assert.Contains("TextMyCristal: text \" x0\"", screen);
        // With no crystals, Yes unlocks nothing.
        Play.Do("tap Yes");
        Assert.False(UserData.Instance.isUnlockCharacter(NiwatoriType.L_Axe));
        // Swiche5 gives the free 10 crystals, and the dialog's Yes then pays 3, so 10 - 3 = 7.
        Play.Do("tap Shop", "wait 0.3", "tap Swiche5", "tap CloseButton", "wait 0.3", "tap Yes", "wait 0.3");
        Assert.True(UserData.Instance.isUnlockCharacter(NiwatoriType.L_Axe));
        Assert.Equal(7, UserData.Cristal);
        // The drag from 311 takes the Axe, which now sits in the list's second place.
        Play.Do("drag 311 443 242 562", "tap Start", "wait 1");
        Assert.Equal((int)NiwatoriType.L_Axe, StageData.SelectedCharacter[0]);

        // A new start over the same folder keeps both the unlock and the 7 crystals.
        Play.ToSquadPick(saveDir: save);
        Assert.True(UserData.Instance.isUnlockCharacter(NiwatoriType.L_Axe));
        Assert.Equal(7, UserData.Cristal);
    }

    [Fact]
    public void ALockedSlotAsksForItsCrystalsAndNoClosesTheDialog()
    {
        Play.ToSquadPick();
        string screen = Play.Do("drag 243 443 514 562", "wait 0.3");
        Assert.Contains("TextComment: text \"To open this slot    x3 is required.\"", screen);
        Assert.Contains("Shop: sprite Button_Shop, button Shop", screen);
        screen = Play.Do("tap No", "wait 0.3");
        Assert.Contains("- TextComment", screen);
        Assert.Contains("button Mode", screen);
        // No pays nothing, so frame 0 stays locked.
        Assert.False(StageData.Instance.isUnlockFrame(0));
    }

    [Fact]
    public void ShopPurchasesStayUnpaidAndTheFreeChargeGivesTenCrystalsOnceADay()
    {
        ToUpgrade();
        Play.Do("tap Market", "wait 1", "tap Swiche1", "wait 0.5");
        // Swiche1 is a paid pack: a request containing 100 goes to the store stub, but no crystals
        // are added.
        Assert.Contains("100", IABAndroid.Requests);
        Assert.Equal(0, UserData.Cristal);
        // The first free charge of the day gives 10.
        Assert.Contains("TextMyCristal: text \"10\"", Play.Do("tap CloseButton", "tap Market", "tap Swiche5"));
        string screen = Play.Do("tap Swiche5", "wait 0.3");
        // A second free charge on the same day only shows this notice.
        Assert.Contains("TextComment: text \"You have already charged today.\"", screen);
        // The notice offers only a Yes and no No object.
        Assert.DoesNotContain("NoObj", screen);
        Assert.Equal(10, UserData.Cristal);
        Assert.Contains("- TextComment", Play.Do("tap Yes", "wait 0.3"));
    }
}
