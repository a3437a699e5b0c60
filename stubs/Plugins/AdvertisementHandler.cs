// Stand-in for AdvertisementHandler (the AdMob banner plugin): no ads are fetched or paid; it keeps
// whether the banner is set up, enabled and shown, for the player's screen (State).
public static class AdvertisementHandler
{
    public enum AdvSize { BANNER }
    public enum AdvOrientation { HORIZONTAL }
    public enum Position { TOP, CENTER_HORIZONTAL }
    public enum AnimationInType { SLIDE_IN_LEFT }
    public enum AnimationOutType { FADE_OUT }
    public enum LevelOfDebug { LOW }

    public static bool IsInstantiated { get; private set; }
    public static bool IsEnabled { get; private set; }
    public static bool IsShown { get; private set; }

    // "off" until set up and enabled, then "shown" or "hidden".
    public static string State { get { return !IsEnabled ? "off" : IsShown ? "shown" : "hidden"; } }

    public static void Instantiate(string unitId, AdvSize size, AdvOrientation orientation, Position vertical, Position horizontal,
                                   bool testMode, AnimationInType animIn, AnimationOutType animOut, LevelOfDebug debugLevel)
    {
        IsInstantiated = true;
    }

    public static void EnableAds() { if (IsInstantiated) IsEnabled = true; }
    public static void ShowAds() { if (IsEnabled) IsShown = true; }
    public static void HideAds() { IsShown = false; }

    internal static void Reset() { IsInstantiated = IsEnabled = IsShown = false; }
}
