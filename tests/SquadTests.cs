// Picking the squad, the battle bar and spawning.
using System.Linq;
using Xunit;

public class SquadTests
{
    [Fact]
    public void PickingTwoUnitsBuildsTheBattleBarWithThem()
    {
        string screen = Play.ToSquadPick();
        Assert.Contains("TextCategory: text \"Balance\"", screen);
        Assert.Contains("L_Sword: sprite Job_L_Sword", screen);
        Assert.Contains("TextMode: text \"Level\"", Play.Do("tap Mode"));
        // Same steps as Play.ToBattle, repeated here so the squad pick's own output is checked:
        // the Sword into the first slot, the next list page, the Bow into the second slot, then
        // Start.
        screen = Play.Do("drag 243 443 242 562", "tap RightPage", "drag 243 443 310 562", "tap Start", "wait 1");
        // Manpower starts at 50 with an income of +9; after a wait of 5 the spawn test below reads
        // 59, which is one income step.
        Assert.Contains("TextManpower: text \"50(+9)\"", screen);
        Assert.Contains("L_Sword: sprite Job_L_Sword, text \"20\", button Create", screen);
        Assert.Contains("L_Bow: sprite Job_L_Bow, text \"30\", button Create", screen);
        // SelectedCharacter holds unit type indexes in slot order, and these asserts expect the
        // Sword's index to be 0 and the Bow's to be 1.
        Assert.Equal(new[] { 0, 1 }, StageData.SelectedCharacter.Take(2));
    }

    [Fact]
    public void StartNeedsAUnitAndLockedSlotsTakeNone()
    {
        Play.ToSquadPick();
        Play.Do("tap Start", "wait 1");
        // With no slot filled, Start does not begin the battle, so the battle bar's manpower text
        // never appears.
        Assert.DoesNotContain("TextManpower", Play.Do("screen"));
        Play.Do("drag 243 443 514 562", "tap No");   // slot 5 is locked until bought
        // The drag onto the locked slot placed nothing, so the squad is still empty and no Start
        // button is offered.
        Assert.DoesNotContain("button Start", Play.Do("screen"));
    }

    /// <summary>
    /// Counts spawned units of one type in the screen dump by their clone lines; a line that lacks
    /// "player" is not counted.
    /// </summary>
    static int Units(string name)
    {
        return Play.Do("screen").Split('\n').Count(l => l.StartsWith(name + "(Clone):") && l.Contains("player"));
    }

    [Fact]
    public void AUnitButtonSpawnsAtTheCastleForItsCostOncePerCooldown()
    {
        Play.ToBattle();
        // One income step: 50 + 9 = 59.
        Assert.Contains("TextManpower: text \"59(+9)\"", Play.Do("wait 5"));
        string screen = Play.Do("tap L_Sword");
        Assert.Contains("L_Sword(Clone): anim walk, unit L_Sword player cell 3,4", screen);
        // 59 less the Sword's cost of 20 shown on its button gives 39.
        Assert.Contains("TextManpower: text \"39(+9)\"", screen);
        Assert.Contains("TextCount: text \"1/10\"", screen);
        screen = Play.Do("tap L_Sword");   // cooling down: the button takes no touch
        Assert.Contains("no button L_Sword", screen);
        Assert.Equal(1, Units("L_Sword"));
        Play.Do("tap L_Bow");              // 39 -> 9
        Assert.Equal(1, Units("L_Bow"));
        Play.Do("wait 5", "tap L_Bow");    // ready again, but 18 < 30
        // Still one Bow: the wait raises 9 to 18, which is below the Bow's cost of 30, so the
        // ready button spawns nothing.
        Assert.Equal(1, Units("L_Bow"));
    }
}
