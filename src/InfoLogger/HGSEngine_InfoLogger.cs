using BepInEx;
using BepInEx.Logging;
namespace HGSEngine.InfoLogger;

[BepInPlugin("evlezo.nightcatdatingsim", "Nightcat Dating Simulator", "0.5.7")]

public class HGSEngine_InfoLogger : BaseUnityPlugin
{
    /// <summary>
    /// Sends a message at the given level to this plugin's BepInEx log source.
    /// </summary>
    public void PleaseLogWhatITellYouTo(LogLevel logLevel, string message)
    {
        Logger.Log(logLevel, message);
    }
}
