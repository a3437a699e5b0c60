// The battle, orders by touch, area clear, stage clear, game over, and the rules
// they rest on: damage and status, the fall of a castle, the area change, the rewards. All on
// stage 2 ("Chicken Pass": castle, a house, an enemy castle in area 1; a house and the boss
// castle in area 2) with Sword and Bow chickens.
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using StandIn;
using UnityEngine;
using Xunit;

public class BattleTests
{
    // Keeps the front fed as a player does, a Sword and a Bow chicken every 5 s of play, until the
    // flow is reached (or the time runs out). Returns all that showed meanwhile.
    static string FightUntil(GameManager.GameFlow flow, int seconds = 900)
    {
        var sb = new StringBuilder();
        for (int t = 0; t < seconds && Play.Flow != flow; t += 5) sb.Append(Play.Do("tap L_Sword", "tap L_Bow", "wait 5"));
        Assert.Equal(flow, Play.Flow);
        return sb.ToString();
    }

    // The live units of that name (its clones), oldest first.
    static charaStatus[] Units(string name)
    {
        return Host.Objects.Where(g => g.name == name + "(Clone)").Select(g => g.GetComponent<charaStatus>())
            .Where(s => s != null && s.getLife() > 0).ToArray();
    }

    // Where a world point is on the screen, in the pixels `touch` and `drag` take.
    static string ScreenOf(Vector3 world)
    {
        Vector3 origin = Camera.main.ScreenPointToRay(Vector3.zero).origin;
        return (int)(world.x - origin.x) + " " + (int)(world.y - origin.y);
    }

    static Vector3 WorldOf(float x, float y) { return Camera.main.ScreenPointToRay(new Vector3(x, y, 0f)).origin; }

    static float Distance(Vector3 a, Vector3 b) { return new Vector2(a.x - b.x, a.y - b.y).magnitude; }

    // A save file of the folder, as JSON.
    static JsonNode Saved(string saveDir, string file) { return JsonNode.Parse(File.ReadAllText(Path.Combine(saveDir, file))); }

    [Fact]
    public void ChickensAndEnemiesFromTheBasesFightAndABrokenHouseDropsItems()
    {
        Play.ToBattle();
        string screen = Play.Do("wait 5", "tap L_Sword", "tap L_Bow", "wait 3");
        Assert.Contains("L_Sword(Clone): anim walk, unit L_Sword player cell 4,", screen);   // from the castle at cell 2 toward the enemy
        var sb = new StringBuilder(screen);
        for (int t = 0; t < 120 && !(sb.ToString().Contains("house_noEnemy(Clone): anim gareki") && sb.ToString().Contains("gobu(Clone): anim dead")
                                       && Camera.main.transform.position.x > 0f); t += 5)
            sb.Append(Play.Do("tap L_Sword", "tap L_Bow", "wait 1", "wait 1", "wait 1", "wait 1", "wait 1"));   // a look each second
        screen = sb.ToString();
        Assert.Contains("gobu(Clone): anim walk, unit gobu enemy cell 12,", screen);          // out of the enemy castle
        Assert.Matches(@"unit gobu enemy cell \d+,\d+ life \d\d?/100", screen);                   // hit; 80% of its table life 125 at clear level 0
        Assert.Matches(@"unit L_Sword player cell \d+,\d+ life \d\d?/100", screen);               // hit back
        Assert.Matches(@"gobu\(Clone\): anim dead, unit gobu enemy cell \d+,\d+ life (0|-\d+)/100", screen);   // a goblin fell
        Assert.Contains("house_noEnemy(Clone): anim gareki, unit house_noEnemy enemy cell 7,5", screen);
        Assert.Matches(@"(Coin|Gold|TresureBox)\(Clone\): sprite (Coin|Gold|TresureBox)", screen);
        Assert.Contains("StatusIcon: sprite IconPowerup", screen);                               // swords side by side, a bow by its castle
        Assert.True(Camera.main.transform.position.x > 0f, "the camera follows the front");      // it starts at 0
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TouchesOrderTheChickensNearThem()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap L_Sword", "wait 4");
        charaStatus chick = Units("L_Sword").Single();

        // a drag from the chicken moves it to the drag's end
        string screen = Play.Do("drag " + ScreenOf(chick.transform.position) + " 200 330");
        Assert.Contains("target_Move(Clone): anim target_Move", screen);
        Play.Do("wait 5");
        Assert.True(Distance(chick.transform.position, WorldOf(200, 330)) < 24f, "at the drag's end");

        // a tap elsewhere moves the chickens near it there, and they hold
        screen = Play.Do("touch 250 330");
        Assert.Contains("Arrow: anim selectIcon2", screen);
        Play.Do("wait 4");
        Vector3 held = chick.transform.position;
        Assert.True(Distance(held, WorldOf(250, 330)) < 70f, "at the tap");
        Play.Do("wait 4");
        Assert.True(Distance(held, chick.transform.position) < 1f, "it holds there");
        charaStatus house = Units("house_noEnemy").First();
        Assert.Equal(300, house.getLife());

        // a tap near an enemy sends them at it, with a target icon
        screen = Play.Do("touch 405 385");
        Assert.Contains("target_Building(Clone): anim target_Building", screen);
        Assert.Contains("Arrow: anim selectIcon1", screen);
        Assert.Equal("house_noEnemy(Clone)", GameObject.Find("Arrow").transform.parent.name);
        Play.Do("wait 8");
        Assert.True(house.getLife() < 300, "the house is hit");
    }

    [Fact]
    public void AChickenBlockedByAWallGetsOntoItAtThe350thTryAndItsSearchCanLeaveCastlesOut()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap L_Sword", "wait 0.5");
        charaStatus chick = Units("L_Sword").Single();
        charaBase mover = chick.GetComponent<charaBase>();
        bool moved = false;
        for (int i = 0; i < 350; i++) moved = mover.setXYZ(chick.transform, 280f, 60f, chick.transform.localPosition.z);   // cell 4,0 keeps out
        Assert.True(moved);
        Assert.Equal(new Vector2(280f, 60f), (Vector2)chick.transform.localPosition);
        Assert.Null(mover.getNearObjectTag("PlayerCastle", chick.get_i_ID(), true, false));
    }

    [Fact]
    public void TheCameraGlidesFrameByFrameAfterTheFront()
    {
        Play.ToBattle();
        StageScroller scroller = StageScroller.Instance;
        for (int t = 0; t < 1800 && !(scroller.mbCompletion && scroller.TargetPoint.x - Camera.main.transform.position.x > 32f); t++)
            Play.Do(t % 50 == 0 ? "tap L_Sword" : "screen", "wait 0.1");     // a chicken every 5 s, until the view is sent on
        float from = Camera.main.transform.position.x;
        Assert.True(scroller.TargetPoint.x - from > 32f, "the front drew the camera on");
        Play.Do("wait 0.4");                                                     // half the glide
        float x = Camera.main.transform.position.x;
        Assert.True(x > from && x < scroller.TargetPoint.x, "on its way: " + from + " " + x + " " + scroller.TargetPoint.x);
    }

    [Fact]
    public void MapQueriesAnswerForThePointAsked()
    {
        Play.ToBattle();
        AreaRect area = MapArea.Instance.CurrentAreaRect;
        Assert.True(area.Intersect(area.left, area.top - 1));
        Assert.False(area.Intersect(area.left, area.top));                                   // just above the area
        Assert.Equal(Pad.TouchResult.Type.MAPOBJECT, MapGrid.Instance.getTouchInstance(128, 152).type);   // the castle
        Assert.Equal(Pad.TouchResult.Type.MAPCHIP, MapGrid.Instance.getTouchInstance(480, 100).type);     // open ground
        MapRoute retreat = MapRouteGuid.Instance.GetRouteToNearRoute1st(new Vector3(352, 96, 0));         // cell 5,1 below the road
        Assert.Equal("5,1 5,2", string.Join(" ", retreat.List.Select(c => c.x + "," + c.y)));
        MapRouteGuid.Instance.StopRouteAnimation();
        MapRouteGuid.Instance.ChangeRouteAnimation(MapRouteGuid.RouteType.B);                  // with no route shown
        Assert.Equal(MapRouteGuid.RouteType.B, MapRouteGuid.Instance.mAnimationRouteNo);
    }

    [Fact]
    public void TheEnemyCastleFallsToAnAreaResultThatPaysAndNextStartsArea2()
    {
        string save = Play.NewSaveDir();
        Play.ToBattle(saveDir: save);
        int money = StageData.getMoney(), cristal = UserData.Cristal;
        string screen = FightUntil(GameManager.GameFlow.AreaResult) + Play.Do("wait 3");
        DropData drops = StageManager.Instance.dropDataBase;
        Assert.Contains("ResultTitle: sprite Result_AreaClear", screen);
        Assert.Contains("TextCoinCount: text \"" + drops.CoinCount + "\"", screen);
        Assert.Contains("TextBagCount: text \"" + drops.GoldCount + "\"", screen);
        Assert.Equal(money + drops.CoinCount * 20 + drops.GoldCount * 100, StageData.getMoney());   // stage 2 pays at rate 1.0
        Assert.Equal(cristal + drops.TreasureCount, UserData.Cristal);
        Assert.Contains("TextMoney: text \"" + StageData.getMoney() + "\"", screen);
        Assert.Contains("GoldTotal: text \"" + StageData.getMoney() + "\"", screen);   // counted up to the total
        Assert.Equal(1, (int)Saved(save, "StData1")["nowArea"]);
        Assert.Equal(StageData.getMoney(), (int)Saved(save, "StData1")["i_Money"]);

        screen = Play.Do("tap Next", "wait 2");
        Assert.Equal(GameManager.GameFlow.GamePlay, Play.Flow);
        Assert.Contains("StageName: text \"Stage2 Chicken Pass  Area2\"", screen);
        Assert.Contains("sound: bgm_warFinal", screen);
        Assert.DoesNotContain("ResultTitle", Play.Do("screen"));
    }

    // Through area 1 and the boss area of a fresh stage 2, to the stage clear.
    static string ClearStage2()
    {
        FightUntil(GameManager.GameFlow.AreaResult);
        Play.Do("wait 3", "tap Next", "wait 1");
        return FightUntil(GameManager.GameFlow.Conguratulation) + Play.Do("wait 3");
    }

    [Fact]
    public void TheBossCastleClearsTheStageFirstForTheFirstClearCrystalsThenForTheRepeatOnes()
    {
        string save = Play.NewSaveDir();
        Play.ToBattle(saveDir: save);
        string screen = ClearStage2();
        Assert.Contains("CongraTitle: sprite Result_StageClear", screen);
        Assert.Contains("NewClear: sprite NewClear", screen + Play.Do("wait 0.5"));   // it blinks every 0.4 s
        Assert.Contains("sound: sound_victory", screen);
        Assert.True(UserData.Instance.get_ClearStage(1));
        Assert.Equal(10, UserData.Cristal);                                  // first clear of stage 2
        Assert.Contains("CristalTotal: text \"10\"", screen);
        Assert.Equal(1, StageData.getClearLv());                             // the enemies level up
        Assert.Contains("TextClearLv: text \"1\"", screen);
        Assert.True((bool)Saved(save, "UserSave")["ClearStage"][1]);

        // Exit returns to stage select; a new game on the stage clears it again, for the repeat amount
        Play.Do("tap Exit", "wait 2");
        Assert.Equal(GameManager.GameFlow.StageSelect, Play.Flow);
        Play.Do("tap NewGame", "wait 3", "drag 243 443 242 562", "tap RightPage", "drag 243 443 310 562", "tap Start", "wait 1");
        screen = ClearStage2();
        Assert.Equal(12, UserData.Cristal);
        Assert.DoesNotContain("NewClear:", screen);

        // Continue replays the stage from its first area, with the stronger enemies
        screen = Play.Do("tap Continue", "wait 2");
        Assert.Equal(GameManager.GameFlow.GamePlay, Play.Flow);
        Assert.Equal(0, StageData.getNowArea());
        Assert.Contains("button Start", screen);                             // the squad pick
        Assert.Contains("enemy_castle(Clone): anim CastalEnemy0, unit enemy_castle enemy cell 12,3 life 1600/1600", screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithoutChickensThePlayerCastleFallsToGameOverAndClosingItRetriesTheArea()
    {
        string save = Play.NewSaveDir();
        Play.ToBattle(saveDir: save);
        var sb = new StringBuilder();
        for (int t = 0; t < 600 && Play.Flow != GameManager.GameFlow.GameOver; t += 10) sb.Append(Play.Do("wait 10"));
        Assert.Equal(GameManager.GameFlow.GameOver, Play.Flow);
        string screen = sb.ToString() + Play.Do("wait 2");
        Assert.Contains("castle(Clone): anim gareki, unit castle enemy cell 2,3", screen);
        Assert.Contains("sound: sound_castle_down", screen);
        Assert.Contains("PayRetryButton: sprite Button_Retry, button PayRetryButton", screen);
        Assert.Equal(1, (int)Saved(save, "StData1")["GameOverNum"]);

        screen = Play.Do("tap PayRetryButton", "wait 2");
        Assert.Equal(GameManager.GameFlow.GamePlay, Play.Flow);
        Assert.Contains("castle(Clone): anim Castle, unit castle player cell 2,3 life 1500/1500", screen);
        Assert.Contains("button Start", screen);                             // the squad pick again
        Assert.DoesNotContain("gobu(Clone)", Play.Do("screen"));
        Assert.Equal(0, StageData.getNowArea());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APoisonedHitWearsAChickenDownUntilItWearsOffButNotABuilding()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap L_Sword", "wait 0.5");
        charaStatus chick = Units("L_Sword").Single();
        charaStatus house = Units("house_noEnemy").First();
        chick.Damage(1, 0, 0f, charaStatus.STATUS_POIZON, null, null);      // a hit carrying poison
        house.Damage(1, 0, 0f, charaStatus.STATUS_POIZON, null, null);
        Assert.Equal(charaStatus.STATUS_POIZON, chick.get_now_status());
        Assert.Equal(0, house.get_now_status());                             // buildings take no poison
        int life = chick.getLife();
        string screen = Play.Do("wait 1.6");
        Assert.Contains("StatusIcon: sprite IconPoison", screen);
        int tick = life - chick.getLife();                                   // life/25, from 2/3 to 3/2 of it
        Assert.InRange(tick, life / 25 * 2 / 3, life / 25 * 3 / 2);
        Play.Do("wait 9");
        Assert.Equal(0, chick.get_now_status());                             // worn off after 10 s
        life = chick.getLife();
        Play.Do("wait 3");
        Assert.Equal(life, chick.getLife());
    }

    [Fact]
    public void AFallenCastleScoresItsBonusTakesTheAreaWithItAndTurnsToThePlayerAfterFiveSeconds()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap L_Sword", "wait 9");
        charaStatus castle = Units("enemy_castle").Single();
        charaStatus house = Units("house_noEnemy").First();
        int points = StageData.getResultPoint();
        castle.Damage(5000, 0, 0f);                                          // a felling blow
        // taken fast (under 45 s), no chicken lost, no damage to ours: three times its 300 points
        Assert.Equal(points + 300 * 3, StageData.getResultPoint());
        Assert.Equal(0, house.getLife());                                    // the enemy's things in the area fall with it
        Assert.Equal(100, Units("L_Sword").Single().getLife());
        Assert.True(GameManager.Instance.getNoCreate());
        Assert.Contains("birst(Clone): anim birst", Play.Do("wait 1"));      // it blows up a while
        Play.Do("wait 3");
        Assert.Equal(GameManager.GameFlow.GamePlay, Play.Flow);
        Assert.Equal("EnemyCastle", castle.tag);
        string screen = Play.Do("wait 2");
        Assert.Equal(GameManager.GameFlow.AreaResult, Play.Flow);
        Assert.Equal("PlayerCastle", castle.tag);
        Assert.Contains("enemy_castle(Clone): anim Castle, unit enemy_castle player cell 12,3 life 1500/1500", screen);
    }

    [Fact]
    public void TheNextAreaStartsAfreshFromTheTakenCastle()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap L_Sword", "wait 9");
        Units("enemy_castle").Single().Damage(5000, 0, 0f);
        Play.Do("wait 6");
        Assert.NotEqual(0, StageManager.Instance.dropDataBase.DropNum.Sum());   // the castle dropped
        Play.Do("tap Next", "wait 3");
        Assert.Empty(Units("L_Sword"));                                      // the old area's chickens are gone
        Assert.Equal(0, StageManager.Instance.dropDataBase.DropNum.Sum());
        string screen = Play.Do("screen");
        Assert.Contains("TextManpower: text \"50(+9)\"", screen);           // manpower starts again
        MapObject first = Units("castle").Single().GetComponent<MapObject>();
        MapObject boss = Units("enemy_Castle_Boss").Single().GetComponent<MapObject>();
        Assert.False(MapArea.Instance.isExistInCurrentArea(first));           // the area moved on to the boss
        Assert.True(MapArea.Instance.isExistInCurrentArea(boss));
        screen = Play.Do("tap L_Sword");
        Assert.Contains("L_Sword(Clone): anim walk, unit L_Sword player cell 13,", screen);   // out of the taken castle
    }

    [Fact]
    public void DropsCountUpToTheStageCapsAndPayTwentyACoinAHundredABagAndACrystalABox()
    {
        Play.ToBattle();
        int money = StageData.getMoney();
        for (int i = 0; i < 20; i++)
        {
            foreach (var type in new[] { StageManager.BonusType.Coin, StageManager.BonusType.Gold, StageManager.BonusType.TreasureBox })
            {
                GameObject item = StageManager.CreateBonusItem(type);
                if (item != null) item.transform.localPosition = new Vector3(300, 250, -1);   // where a kill dropped it
            }
        }
        Assert.Contains("Coin(Clone): sprite Coin", Play.Do("wait 1.5"));
        // stage 2 gives 2 crystals a stage: caps of 2*3+10 coins, 2*2+5 bags, 2 boxes
        Assert.Equal(new[] { 16, 9, 2 }, StageManager.Instance.dropDataBase.DropNum);
        Units("enemy_castle").Single().Damage(5000, 0, 0f);
        string screen = Play.Do("wait 6", "wait 3");
        Assert.Equal(GameManager.GameFlow.AreaResult, Play.Flow);
        Assert.Equal(money + 16 * 20 + 9 * 100, StageData.getMoney());
        Assert.Equal(2, UserData.Cristal);
        Assert.Contains("TextTreasureCount: text \"2\"", screen);
        Assert.Contains("CristalTotal: text \"2\"", screen);
    }
}
