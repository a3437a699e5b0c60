// The debug editors on "EditTool", booted by their keys through VirtualTouchScreen.
using UnityEngine;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// The debug menu heading as the player prints it, with the line break written as a backslash
    /// and n; quitting any editor brings this heading back.
    /// </summary>
    const string Default = "debug_Midashi: text \"DebugMenu960,640\\n[1]Console [TAB]SortcutList\"";

    [Fact]
    public void EditorsBootOnTheirKeysShowTheirHeadingAndQuitOnEscape()
    {
        Assert.Contains(Default, Play.Start());
        Play.Do("tap Play", "wait 3");

        string screen = Play.Do("key F");
        Assert.Contains("Mode<Flow> [Esc]Quit", screen);
        Assert.Contains(Default, Play.Do("key Escape"));
        // In the flow editor, key 1 sends the game to the web menu.
        Play.Do("key F", "key Alpha1");
        Assert.Equal(GameManager.GameFlow.WebMenu, Play.Flow);

        // The world editor saves with S and loads with L. The 7 crystals added after the save are
        // gone again after the load, so the count is back at the saved one.
        Play.Do("key W");
        UserData.AddCristal(5);
        int saved = UserData.Cristal;
        Play.Do("key S");
        UserData.AddCristal(7);
        Play.Do("key L");
        Assert.Equal(saved, UserData.Cristal);
        Play.Do("key Escape");

        // The shortcut list shows only while Tab is held. In the same output, the plain heading
        // comes back after it.
        screen = Play.Do("key Tab");
        Assert.Contains("ShotcutList\\n[F]Flow [W]World [E]Enemy", screen);
        Assert.True(screen.IndexOf("ShotcutList") < screen.LastIndexOf(Default));   // shown while held, gone after
    }

    [Fact]
    public void TheEnemyEditorStopsEveryUnitAndTheFlowEditorJumpsToGameOver()
    {
        Play.ToBattle();
        Play.Do("wait 5", "tap L_Sword", "wait 1");
        string screen = Play.Do("key E");
        Assert.Contains("EnemyText(Clone): text \"ENEMY STOP\"", screen);
        Assert.DoesNotContain("L_Sword(Clone)", Play.Do("wait 2"));   // stands still
        screen = Play.Do("key E");
        Assert.Contains("- EnemyText(Clone)", screen);
        Assert.Contains(Default, screen);
        Assert.Contains("L_Sword(Clone)", Play.Do("wait 2"));          // walks again

        // Key 5 in the flow editor jumps straight to game over. After a second, its retry button
        // is on screen.
        Play.Do("key F", "key Alpha5");
        Assert.Equal(GameManager.GameFlow.GameOver, Play.Flow);
        Assert.Contains("button PayRetryButton", Play.Do("wait 1", "screen"));
    }

    [Fact]
    public void TheMapEditorOnTheToolTakesTouchesKeepsTheGroundAndANewMapDropsEveryOverlay()
    {
        Play.ToBattle();
        GameObject.Find("EditTool").AddComponent<EditMap>().bootkey = KeyCode.M;   // as a scene would hold it
        MapData.Cell tree = MapGrid.Instance.getCellFromCellPos(1, 7), rock = MapGrid.Instance.getCellFromCellPos(4, 0);
        Assert.Equal(MapData.Cell.OnChipType.Ki0, tree.OnChip);
        Assert.True(tree.isMoveDownFloor());                                         // grass

        Play.Do("key M", "key E", "key DownArrow", "touch 96 520");                  // overlays; None is picked
        // Picking None clears the tree overlay at cell 1,7 and leaves the grass floor under it.
        Assert.Equal(MapData.Cell.OnChipType.None, tree.OnChip);
        Assert.True(tree.isMoveDownFloor());                                         // still grass under it

        // C then N starts a new map. The rock overlay at cell 4,0 is gone and that cell no longer
        // keeps units out, and no error is logged.
        Play.Do("key C", "key N");
        Assert.Equal(MapData.Cell.OnChipType.None, rock.OnChip);
        Assert.False(rock.isKeepout());
        Assert.Empty(StandIn.Host.Errors);
    }
}
