/*
 * Checks the plug-in's wiring through the shared Host. Mod init registers an options interface
 * whose tab holds labels, two checkboxes and a hold button. On Update the checkboxes drive the
 * night-mode and credits flags, and two full holds request a progress reset that the next sim
 * Update carries out. The save-state hooks write flags as markers between <svA> and <svB> and read
 * them back, and the logger writes through the plug-in's log source.
 */
using BepInEx.Logging;
using HGSEngine;
using HGSEngine.InfoLogger;
using Menu.Remix.MixedUI;
using Xunit;

public class PluginTests
{
    [Fact]
    public void StartRegistersTheOptionsAndAttachesTheFiveHooks()
    {
        // The host's static constructor already ran mod init once; running it again must still
        // leave an options interface registered, since registering under the same ID replaces the
        // earlier one.
        Host.RainWorld.OnModsInit();
        var options = MachineConnector.GetRegisteredOI(HungerGamesSimulator.PLUGIN_GUID);
        Assert.Equal("HGS_Config", options.GetType().Name);

        var sim = Host.OpenSim();
        // Opening the sim reads start.txt, whose first header line names an animated slugcat
        // layer.
        Assert.Equal("slugcat", Host.Plugin.slugcatBasename);
        sim.Update();
        Assert.Equal("slugcat_001", sim.slugcat.fileName);
        Host.Press(sim, "reset");
        Assert.Equal("Up the tower once more.", sim.messages[0]);

        var save = Host.RainWorld.progression.currentSaveState;
        HungerGamesSimulator.beaten_FM_PATH = true;
        // A set flag is saved as a marker between <svA> and <svB>, here FMCOMPLETE for the FM
        // ending.
        Assert.Equal("<svA>FMCOMPLETE<svB>", save.SaveToString());
        save.LoadGame("<svA>MTCOMPLETE<svB>", new RainWorldGame());
        Assert.True(HungerGamesSimulator.beaten_MT_PATH);
    }

    [Fact]
    public void OptionsTabHasTheToggleRowsAndTheResetButton()
    {
        var options = Host.Options;
        options.Initialize();

        var items = Assert.Single(options.Tabs).items;
        Assert.Equal(new[] { "Nightmode", "Credits", "Reset Progress" }, items.OfType<OpLabel>().Select(label => label.text));
        Assert.Equal(2, items.OfType<OpCheckBox>().Count());
        Assert.Equal("Reset progress", Assert.Single(items.OfType<OpHoldButton>()).text);
    }

    [Fact]
    public void OptionsUpdateTurnsNightModeAndCreditsOnByTheirCheckboxes()
    {
        Host.OpenSim();
        var options = Host.Options;
        options.Initialize();
        var checkBoxes = options.Tabs[0].items.OfType<OpCheckBox>().ToArray();

        // With both boxes unchecked, night mode is off and credits are disabled, so the second box
        // turns credits on rather than off.
        options.Update();
        Assert.False(HungerGamesSimulator.nightEnabled);
        Assert.True(HungerGamesSimulator.creditsDisabled);

        checkBoxes[0].Click();
        options.Update();
        Assert.True(HungerGamesSimulator.nightEnabled);
        Assert.True(HungerGamesSimulator.creditsDisabled);

        checkBoxes[1].Click();
        options.Update();
        Assert.False(HungerGamesSimulator.creditsDisabled);

        // The options interface is shared with later tests, so both boxes are flipped back.
        checkBoxes[0].Click();
        checkBoxes[1].Click();
    }

    [Fact]
    public void TwoFullHoldsWipeTheSavedProgressOnTheNextSimUpdate()
    {
        var sim = Host.OpenSim();
        Host.RainWorld.progression.currentSaveState.LoadGame("<svA>FMCOMPLETE<svB><svA>C1<svB>", new RainWorldGame());
        // A flag cleared in the session, as the final path clears it, still has its marker wiped.
        HungerGamesSimulator.beaten_FM_PATH = false;
        var options = Host.Options;
        options.Initialize();
        OpHoldButton[] HoldButtons() => options.Tabs[0].items.OfType<OpHoldButton>().ToArray();

        // The first full hold is used up, its fill reset to 0, and only opens the second stage: a
        // RESET SIM button and a warning label.
        HoldButtons()[0]._filled = 1f;
        options.Update();
        Assert.Equal(0f, HoldButtons()[0]._filled);
        HoldButtons()[0]._filled = 1f;
        options.Update();
        Assert.Equal(new[] { "Reset progress", "RESET SIM" }, HoldButtons().Select(button => button.text));
        Assert.Contains(options.Tabs[0].items.OfType<OpLabel>(), label => label.text == "Reset ALL Progress");

        // The second button only sets resetProgress; the wipe of flags, route flags and the save
        // file happens on the next sim Update, which then clears the request.
        HoldButtons()[1]._filled = 1f;
        options.Update();
        Assert.True(HungerGamesSimulator.resetProgress);
        sim.Update();

        Assert.DoesNotContain("<svA>", File.ReadAllText(Host.SaveFile));
        Assert.False(HungerGamesSimulator.beaten_FM_PATH);
        Assert.Empty(Host.RouteFlags());
        Assert.False(HungerGamesSimulator.resetProgress);
    }

    [Fact]
    public void SavedMarkersLoadBackAndRouteMarkersMatchWhole()
    {
        Host.OpenSim();
        Host.Set("beaten_HB_PATH", "T1B2");
        Host.RainWorld.progression.SaveToDisk(saveCurrentState: true, saveMaps: false, saveMiscProg: false);

        var save = Host.RainWorld.progression.currentSaveState;
        Host.OpenSim();
        save.LoadGame(File.ReadAllText(Host.SaveFile), new RainWorldGame());
        Assert.True(HungerGamesSimulator.beaten_HB_PATH);
        Assert.Equal(new[] { "T1B2" }, Host.RouteFlags());
        // The loaded markers are kept, and saving again does not repeat them.
        Assert.Equal("<svA>HBCOMPLETE<svB><svA>T1B2<svB>", save.SaveToString());
    }

    [Fact]
    public void LoggerWritesToThePluginsLogSource()
    {
        var output = new StringWriter();
        var console = Console.Out;
        // The stub log source writes to the console, so the output is captured here, and the
        // console is restored before asserting.
        Console.SetOut(output);
        new HGSEngine_InfoLogger().PleaseLogWhatITellYouTo(LogLevel.Info, "hello");
        Console.SetOut(console);

        // The source name comes from the Name in the plug-in's BepInPlugin attribute.
        Assert.Equal("[Info:Nightcat Dating Simulator] hello", output.ToString().Trim());
    }
}
