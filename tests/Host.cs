using System.Reflection;
using HGSEngine;
using MoreSlugcats;
using UnityEngine;
using Xunit;

// The plug-in keeps its state in statics and hooks static events: the tests share one plug-in and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Does the host's part once: loads the plug-in as BepInEx does and runs the game's mod init.</summary>
static class Host
{
    public static readonly string SaveFile = Path.GetTempFileName();
    public static readonly HungerGamesSimulator Plugin;
    public static readonly RainWorld RainWorld = new RainWorld { progression = new PlayerProgression(SaveFile) };

    static Host()
    {
        AssetManager.modFolder = Path.Combine(AppContext.BaseDirectory, "mod");
        Plugin = new GameObject().AddComponent<HungerGamesSimulator>();
        RainWorld.OnModsInit();
    }

    public static OptionInterface Options => MachineConnector.GetRegisteredOI(HungerGamesSimulator.PLUGIN_GUID);

    /// <summary>Clears the plug-in's flags, gives the game a new save state and opens the dating sim.</summary>
    public static DatingSim OpenSim()
    {
        foreach (var flag in typeof(HungerGamesSimulator).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(bool)))
        {
            flag.SetValue(null, false);
        }
        RainWorld.progression.currentSaveState = new SaveState();
        return new DatingSim(new ProcessManager { rainWorld = RainWorld });
    }

    /// <summary>Clicks the button whose target is the given entry.</summary>
    public static void Press(DatingSim sim, string target)
    {
        var button = sim.messageButtons[sim.optionFiles.IndexOf(target)];
        sim.Singal(button, button.signalText);
    }

    public static void Set(params string[] flags)
    {
        foreach (var flag in flags)
        {
            typeof(HungerGamesSimulator).GetField(flag).SetValue(null, true);
        }
    }

    public static string[] RouteFlags() => new[] { "C1", "C1B2", "C1B2T3", "C1T2", "C1T2B3", "T1", "T1B2", "T1B2C3", "T1C2", "T1C2B3" }
        .Where(flag => (bool)typeof(HungerGamesSimulator).GetField(flag).GetValue(null)).ToArray();
}
