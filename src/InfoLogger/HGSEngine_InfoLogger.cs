/*
 * Exposes a public method that passes a level and a message to this plugin's BepInEx Logger.
 */
using BepInEx;
using BepInEx.Logging;
namespace HGSEngine.InfoLogger;

[BepInPlugin(HungerGamesSimulator.PLUGIN_GUID, HungerGamesSimulator.PLUGIN_NAME, HungerGamesSimulator.PLUGIN_VERSION)]

public class HGSEngine_InfoLogger : BaseUnityPlugin
{
    public void PleaseLogWhatITellYouTo(LogLevel logLevel, string message)
    {
        Logger.Log(logLevel, message);
    }
}
