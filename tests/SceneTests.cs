/*
 * Plays the dating sim over the test mod's story files through the shared Host and checks what the
 * plug-in's hooks do. Opening a file sets four layers from its header, and updates step their
 * frames. A button whose target is end either asks for the credits or, with credits disabled,
 * opens a file chosen by progress. START runs the load check, and InitNextFile records ending
 * flags and the route flags that spell the order of Comfort, Trio and Bound.
 */
using HGSEngine;
using Menu;
using Xunit;

public class SceneTests
{
    const string Start = "Nightcat waits by the shelter. Where does the night lead?";

    [Fact]
    public void OpeningAFileSetsTheFourLayersFromItsHeader()
    {
        var sim = Host.OpenSim();
        var plugin = Host.Plugin;
        Assert.Same(sim.slugcat, plugin.slugcat);
        Assert.Same(sim.other, plugin.other);
        // The start header gives an animated slugcat layer at speed 0.5 and an animated other
        // layer at speed 1, both from frame 0.
        Assert.Equal(("slugcat", 0.5f, 0f), (plugin.slugcatBasename, plugin.slugcatSpeed, plugin.slugcatFrame));
        Assert.Equal(("other", 1f, 0f), (plugin.otherBasename, plugin.otherSpeed, plugin.otherFrame));
        sim.Update();
        // One update loads each layer's first frame, the base name plus _001, in page order: the
        // two characters, then the overlay and the text bar.
        Assert.Equal(new[] { "slugcat_001", "other_001", "overlay_001", "textbar_001" },
            sim.pages[0].subObjects.OfType<MenuIllustration>().Select(layer => layer.sprite.element.name));

        // A still turns its layer off, and the overlay and text bar are not added again.
        sim.InitNextFile("truestart_1.txt");
        sim.Update();
        // A still name gives frame -1 from SetLayer and is used as the file name itself.
        Assert.Equal(-1f, plugin.otherFrame);
        Assert.Equal("other_still", sim.other.fileName);
        Assert.Equal(4, sim.pages[0].subObjects.Count);

        // START is turned into start.txt, so the start file opens and its animated other layer is
        // back at frame 0.
        sim.InitNextFile("START");
        Assert.Equal(Start, sim.messages[0]);
        Assert.Equal(0f, plugin.otherFrame);
    }

    [Fact]
    public void LayersStepByTheirSpeedAndWrapAtTheFirstMissingFrame()
    {
        var sim = Host.OpenSim();
        var frames = new List<string>();
        // At speed 0.5 each frame shows for two updates: 001, 001, 002, 002, 003, 003. The test
        // mod has no 004 image, so the seventh update wraps to 001.
        for (int i = 0; i < 7; i++)
        {
            sim.Update();
            frames.Add(sim.slugcat.fileName);
        }
        Assert.Equal(new[] { "slugcat_001", "slugcat_001", "slugcat_002", "slugcat_002", "slugcat_003", "slugcat_003", "slugcat_001" }, frames);
    }

    [Fact]
    public void EndAsksForTheCreditsWhenTheyAreEnabled()
    {
        var sim = Host.OpenSim();
        // OpenSim clears every static bool flag, creditsDisabled among them, so credits are
        // enabled when the FM ending's end button is pressed.
        Host.Press(sim, "FMCOMPLETE.txt");
        Host.Press(sim, "end");
        Assert.Equal(ProcessManager.ProcessID.Credits, sim.manager.requestedProcess);
    }

    [Fact]
    public void EndWithCreditsDisabledRoutesByProgress()
    {
        string EndAfter(string ending, params string[] beaten)
        {
            var sim = Host.OpenSim();
            HungerGamesSimulator.creditsDisabled = true;
            Host.Set(beaten);
            Host.Press(sim, ending);
            Host.Press(sim, "end");
            // With credits disabled, end opens another story file instead of requesting a process,
            // and that file's first message shows which one.
            Assert.Null(sim.manager.requestedProcess);
            return sim.messages[0];
        }

        Assert.Equal("A different start: four endings are behind you.", EndAfter("ECCOMPLETE.txt", "beaten_FM_PATH", "beaten_HB_PATH", "beaten_MT_PATH"));

        Assert.Equal("The final path.", EndAfter("TRIOCOMPLETE.txt", "beaten_BOUND_PATH", "beaten_COMFORT_PATH"));
        // The final path clears the Comfort, Trio and Bound flags.
        Assert.False(HungerGamesSimulator.beaten_BOUND_PATH || HungerGamesSimulator.beaten_COMFORT_PATH || HungerGamesSimulator.beaten_TRIO_PATH);

        Assert.Equal("Everything is complete.", EndAfter("PEACEATLASTCOMPLETE.txt", "beaten_ASCENDED_PATH"));
        Assert.True(HungerGamesSimulator.COMPLETION);
        Assert.False(HungerGamesSimulator.beaten_ASCENDED_PATH || HungerGamesSimulator.beaten_PEACEATLAST_PATH);
    }

    [Fact]
    public void ResetRoutesAndStartAndOtherEntriesOpenTheirFiles()
    {
        var sim = Host.OpenSim();
        Host.Press(sim, "reset");
        Assert.Equal("Up the tower once more.", sim.messages[0]);
        Host.Press(sim, "start.txt");
        Assert.Equal(Start, sim.messages[0]);
        Host.Press(sim, "HBCOMPLETE.txt");
        Assert.Equal("The Hunting Buddies ending.", sim.messages[0]);
    }

    [Fact]
    public void StartRunsTheLoadCheck()
    {
        string ResetAfterLoading(string save)
        {
            var sim = Host.OpenSim();
            // The save is loaded before START, so the load check that START runs sees what the
            // save restored.
            sim.manager.rainWorld.progression.currentSaveState.LoadGame(save, new RainWorldGame());
            sim.InitNextFile("START");
            Host.Press(sim, "reset");
            return sim.messages[0];
        }

        Assert.Equal("Up the tower, everything complete.", ResetAfterLoading("<svA>COMPLETECOMPLETE<svB>"));
        Assert.Equal("Up the tower once more.", ResetAfterLoading("<svA>COMPLETECOMPLETE<svB><svA>UPCOMPLETE<svB>"));
    }

    [Fact]
    public void ReachingAnEndingSetsItsFlagAndRouteFlag()
    {
        var sim = Host.OpenSim();
        Host.Press(sim, "UPCOMPLETE.txt");
        Assert.True(HungerGamesSimulator.corrUp);
        sim.InitNextFile("COMFORTCOMPLETE.txt");
        Assert.True(HungerGamesSimulator.beaten_COMFORT_PATH);
        Assert.Equal(new[] { "C1" }, Host.RouteFlags());
        sim.InitNextFile("TRIOCOMPLETE.txt");
        sim.InitNextFile("BOUNDCOMPLETE.txt");
        // Trio after Comfort, with Bound unbeaten, adds C1T2, and Bound then adds C1T2B3; C1B2
        // stays off because Trio was already beaten.
        Assert.Equal(new[] { "C1", "C1T2", "C1T2B3" }, Host.RouteFlags());
    }

    [Fact]
    public void RouteFlagsSpellTheOrderOfComfortTrioAndBound()
    {
        string[] Reach(params string[] endings)
        {
            var sim = Host.OpenSim();
            foreach (var ending in endings)
            {
                sim.InitNextFile(ending + "COMPLETE.txt");
            }
            return Host.RouteFlags();
        }

        Assert.Equal(new[] { "C1", "C1B2", "C1B2T3" }, Reach("COMFORT", "BOUND", "TRIO"));
        Assert.Equal(new[] { "T1", "T1B2", "T1B2C3" }, Reach("TRIO", "BOUND", "COMFORT"));
        Assert.Equal(new[] { "T1", "T1C2", "T1C2B3" }, Reach("TRIO", "COMFORT", "BOUND"));
        // Bound first sets nothing, and since every later route flag needs C1 or T1, which cannot
        // be set once Bound is beaten, none follows.
        Assert.Empty(Reach("BOUND", "TRIO", "COMFORT"));
    }
}
