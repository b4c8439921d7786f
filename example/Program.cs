// The start: does the host's part through the stand-ins. Loads the plug-in as BepInEx does, runs the game's
// mod init, loads the save file, opens the dating sim and plays it from typed commands.
using HGSEngine;
using Menu;
using Menu.Remix.MixedUI;
using MoreSlugcats;
using UnityEngine;

// The first argument is the mod folder that asset paths resolve under, and the second is the save
// file used both for loading and for the save command.
AssetManager.modFolder = args.Length > 0 ? args[0] : "mod";
string saveFile = args.Length > 1 ? args[1] : "save.txt";

// AddComponent calls the plug-in's Awake and OnEnable, so whatever they attach is in place before
// the mod init below runs its hooks.
new GameObject().AddComponent<HungerGamesSimulator>();
var rainWorld = new RainWorld { progression = new PlayerProgression(saveFile) };
rainWorld.OnModsInit();
// A fresh save state must exist before LoadGame, and it stays empty when no save file exists yet.
rainWorld.progression.currentSaveState = new SaveState();
if (File.Exists(saveFile))
{
    rainWorld.progression.currentSaveState.LoadGame(File.ReadAllText(saveFile), new RainWorldGame());
}
var manager = new ProcessManager { rainWorld = rainWorld };
var sim = new DatingSim(manager);
var options = MachineConnector.GetRegisteredOI(HungerGamesSimulator.PLUGIN_GUID);

// The first pass runs with an empty line, which matches no command, so the opening scene prints
// before any input; end of input or quit stops the loop.
for (string line = ""; line != null && line != "quit"; line = Console.ReadLine())
{
    string[] words = line.Split(' ');
    if (int.TryParse(words[0], out int button) && button >= 1 && button <= sim.messageButtons.Count)
    {
        sim.Singal(sim.messageButtons[button - 1], sim.messageButtons[button - 1].signalText);
    }
    else if (words[0] == "options" || words[0] == "check" || words[0] == "hold")
    {
        if (words[0] == "options")
        {
            options.Initialize();
        }
        else
        {
            int n = int.Parse(words[1]) - 1;
            if (words[0] == "check")
            {
                options.Tabs[0].items.OfType<OpCheckBox>().ElementAt(n).Click();
            }
            else
            {
                // A fill of 1 stands for a hold kept to the end, and the Update below is what acts
                // on it.
                options.Tabs[0].items.OfType<OpHoldButton>().ElementAt(n)._filled = 1f;
            }
            options.Update();
        }
        // Checkboxes and hold buttons are numbered separately from 1, matching the numbers that
        // the check and hold commands take.
        int checkBox = 0, holdButton = 0;
        foreach (var item in options.Tabs[0].items)
        {
            Console.WriteLine(item switch
            {
                OpLabel label => $"  {label.text}",
                OpCheckBox => $"  check {++checkBox}",
                OpHoldButton hold => $"  hold {++holdButton}: {hold.text}",
                _ => ""
            });
        }
    }
    else if (words[0] == "save")
    {
        rainWorld.progression.SaveToDisk(saveCurrentState: true, saveMaps: false, saveMiscProg: false);
    }

    // Every command, even an unknown one, is followed by one sim update before the scene is
    // printed.
    sim.Update();
    Console.WriteLine("----");
    sim.messages.ForEach(Console.WriteLine);
    for (int i = 0; i < sim.messageButtons.Count; i++)
    {
        Console.WriteLine($"{i + 1}. {sim.messageButtons[i].text}");
    }
    foreach (var illustration in sim.pages[0].subObjects.OfType<MenuIllustration>())
    {
        Console.WriteLine($"[image {illustration.sprite.element?.name ?? illustration.fileName}]");
    }
    // A requested switch, such as to the credits, ends the session.
    if (manager.requestedProcess != null)
    {
        Console.WriteLine($"Switching to {manager.requestedProcess}.");
        break;
    }
}
