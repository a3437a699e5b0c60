// Text in the device language, through Language.Get over the scene's Localize containers.
using Xunit;

public class LanguageTests
{
    [Fact]
    public void StageNamesFollowTheDeviceLanguage()
    {
        // Play.Start takes the device locale. The same stage name is then looked up in Japanese
        // and, after the second start, in English.
        Play.Start("ja_JP.UTF-8");
        Play.Do("tap Play", "wait 3");
        Assert.Contains("TextName: text \"はじまりの草原\"", Play.Do("screen"));
        Play.Start("en_US.UTF-8");
        Play.Do("tap Play", "wait 3");
        Assert.Contains("TextName: text \"The First Meadow\"", Play.Do("screen"));
    }

    [Fact]
    public void AKeyWithNoContainerComesBackAsItIs()
    {
        Play.Start("ja_JP.UTF-8");
        Assert.Equal("ニワトリ峠", Language.Get("stage_name_2"));
        // A key that no Localize container holds is returned unchanged.
        Assert.Equal("no such key", Language.Get("no such key"));
    }
}
