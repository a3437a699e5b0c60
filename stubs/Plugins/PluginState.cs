// Not a stand-in for a plugin: the host's hook that returns the plugins' static state (billing
// requests and result, ad state, console lines, button sound flag) to its start, so a test can
// begin afresh in the same process. StandIn.Host.Reset calls it.
namespace StandIn
{
    public static class PluginState
    {
        public static void Reset()
        {
            IABAndroid.Reset();
            AdvertisementHandler.Reset();
            SystemLibrary3.DebugConsole.Reset();
            tk2dButton.ResetSound();
        }
    }
}
