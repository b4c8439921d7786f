// Stand-in for the game's own assembly: asset paths, progression and save state, the process manager, the
// mod-options registry, the menu classes and the hidden dating-sim screen. Each game method runs the hooks
// attached through the On.* stand-in, down to the game's own plain part.
using System;
using System.Collections.Generic;
using System.IO;
using Menu;
using Menu.Remix.MixedUI;
using UnityEngine;

public static class AssetManager
{
    /// <summary>The mod folder, which the start sets.</summary>
    public static string modFolder = "mod";

    /// <summary>
    /// In this stub the path is simply joined to the one mod folder; the game instead looks for the
    /// file in the enabled mods' folders and falls back to its own assets.
    /// </summary>
    public static string ResolveFilePath(string path) => Path.Combine(modFolder, path);
}

public class RainWorldGame
{
}

public class RainWorld
{
    public PlayerProgression progression;

    public void OnModsInit() => On.RainWorld.Chain_OnModsInit(self => { })(this);
}

public class PlayerProgression
{
    public SaveState currentSaveState;
    private readonly string saveFile;

    public PlayerProgression(string saveFile)
    {
        this.saveFile = saveFile;
    }

    /// <summary>
    /// This stub writes only the current state, to a plain file, and ignores saveMaps and
    /// saveMiscProg; the game also saves those parts when they are set.
    /// </summary>
    public void SaveToDisk(bool saveCurrentState, bool saveMaps, bool saveMiscProg)
    {
        if (saveCurrentState)
        {
            File.WriteAllText(saveFile, currentSaveState.SaveToString());
        }
    }
}

public class SaveState
{
    private string text = "";

    /// <summary>
    /// The plain parts only return or store the text, so hooks alone add or read anything; the game
    /// builds and parses its full save state here.
    /// </summary>
    public string SaveToString() => On.SaveState.Chain_SaveToString(self => self.text)(this);

    public void LoadGame(string str, RainWorldGame game) =>
        On.SaveState.Chain_LoadGame((self, s, g) => self.text = s)(this, str, game);
}

public class ProcessManager
{
    public enum ProcessID
    {
        Credits
    }

    public RainWorld rainWorld;
    public ProcessID? requestedProcess;

    /// <summary>
    /// This stub only records the request; the game also carries out the switch to the new process.
    /// </summary>
    public void RequestMainProcessSwitch(ProcessID ID)
    {
        requestedProcess = ID;
    }
}

public static class MachineConnector
{
    private static readonly Dictionary<string, OptionInterface> registered = new Dictionary<string, OptionInterface>();

    public static void SetRegisteredOI(string modID, OptionInterface oi)
    {
        registered[modID] = oi;
    }

    public static OptionInterface GetRegisteredOI(string modID) => registered.TryGetValue(modID, out var oi) ? oi : null;
}

public class ConfigurableInfo
{
    public string description;

    public ConfigurableInfo(string description)
    {
        this.description = description;
    }
}

public class Configurable<T>
{
    public T Value;
    public ConfigurableInfo info;
}

public class OptionInterface
{
    public class ConfigHolder
    {
        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigurableInfo info) =>
            new Configurable<T> { Value = defaultValue, info = info };
    }

    public ConfigHolder config = new ConfigHolder();
    public OpTab[] Tabs;

    public virtual void Initialize()
    {
    }

    public virtual void Update()
    {
    }
}

namespace Menu
{
    public class Menu
    {
        public ProcessManager manager;
        public List<Page> pages = new List<Page>();
    }

    public class MenuObject
    {
        public List<MenuObject> subObjects = new List<MenuObject>();

        /// <summary>
        /// This stub drops menu and owner, while the game keeps both on the object.
        /// </summary>
        public MenuObject(Menu menu, MenuObject owner)
        {
        }
    }

    public class Page : MenuObject
    {
        public Page(Menu menu) : base(menu, null)
        {
        }
    }

    public class MenuLabel : MenuObject
    {
        public MenuLabel(Menu menu, MenuObject owner) : base(menu, owner)
        {
        }
    }

    public class SimpleButton : MenuObject
    {
        public string text;
        public string signalText;

        public SimpleButton(Menu menu, MenuObject owner, string text, string signalText) : base(menu, owner)
        {
            this.text = text;
            this.signalText = signalText;
        }
    }

    public class MenuIllustration : MenuObject
    {
        public string fileName;
        public FSprite sprite = new FSprite();

        /// <summary>
        /// Unlike the game's constructor, this one loads no image; LoadFile must run before the
        /// sprite can be set to it.
        /// </summary>
        public MenuIllustration(Menu menu, MenuObject owner, string fileName) : base(menu, owner)
        {
            this.fileName = fileName;
        }

        /// <summary>Loads &lt;folder&gt;/&lt;fileName&gt;.png into the atlas manager under the file name.</summary>
        public void LoadFile(string folder)
        {
            Futile.atlasManager.LoadImage(fileName, File.ReadAllBytes(AssetManager.ResolveFilePath(Path.Combine(folder, fileName + ".png"))));
        }
    }
}

namespace MoreSlugcats
{
    public class DatingSim : Menu.Menu
    {
        public MenuIllustration slugcat;
        public MenuIllustration other;
        public List<string> messages = new List<string>();
        public List<SimpleButton> messageButtons = new List<SimpleButton>();
        public List<string> optionFiles = new List<string>();

        public DatingSim(ProcessManager manager)
        {
            this.manager = manager;
            pages.Add(new Page(this));
            pages[0].subObjects.Add(slugcat = new MenuIllustration(this, pages[0], ""));
            pages[0].subObjects.Add(other = new MenuIllustration(this, pages[0], ""));
            InitNextFile("start.txt");
        }

        public void InitNextFile(string fileName) => On.MoreSlugcats.DatingSim.Chain_InitNextFile((self, f) => self.ReadStoryFile(f))(this, fileName);

        public void Update() => On.MoreSlugcats.DatingSim.Chain_Update(self => { })(this);

        public void Singal(MenuObject sender, string message) =>
            On.MoreSlugcats.DatingSim.Chain_Singal((self, s, m) => self.OwnSingal(m))(this, sender, message);

        /// <summary>
        /// Reads Content/text_eng/&lt;fileName&gt;: the two character images, a skipped line, the messages up
        /// to a blank line, then pairs of button text and target up to a blank line. The music line
        /// after them is not played here.
        /// </summary>
        private void ReadStoryFile(string fileName)
        {
            string[] lines = File.ReadAllLines(AssetManager.ResolveFilePath(Path.Combine("Content", "text_eng", fileName)));
            slugcat.fileName = lines[0];
            other.fileName = lines[1];
            messages.Clear();
            messageButtons.Clear();
            optionFiles.Clear();
            int i = 3;
            for (; i < lines.Length && lines[i] != ""; i++)
            {
                messages.Add(lines[i]);
            }
            for (i++; i + 1 < lines.Length && lines[i] != ""; i += 2)
            {
                messageButtons.Add(new SimpleButton(this, pages[0], lines[i], "OPTION" + messageButtons.Count));
                optionFiles.Add(lines[i + 1]);
            }
        }

        private void OwnSingal(string message)
        {
            int i = messageButtons.FindIndex(button => button.signalText == message);
            if (i < 0)
            {
                return;
            }
            if (optionFiles[i] == "end")
            {
                manager.RequestMainProcessSwitch(ProcessManager.ProcessID.Credits);
            }
            else
            {
                InitNextFile(optionFiles[i]);
            }
        }
    }
}

namespace Menu.Remix.MixedUI
{
    public class UIelement
    {
        public string description;
    }

    public class OpTab
    {
        public List<UIelement> items = new List<UIelement>();

        public OpTab(OptionInterface owner, string name)
        {
        }

        public void AddItems(params UIelement[] elements)
        {
            items.AddRange(elements);
        }
    }

    public class OpLabel : UIelement
    {
        public enum LabelVAlignment
        {
            Center
        }

        public string text;
        public FLabelAlignment alignment;
        public LabelVAlignment verticalAlignment;

        public OpLabel(Vector2 pos, Vector2 size, string text)
        {
            this.text = text;
        }
    }

    public class OpCheckBox : UIelement
    {
        private readonly Configurable<bool> config;

        public OpCheckBox(Configurable<bool> config, Vector2 pos)
        {
            this.config = config;
        }

        /// <summary>A click flips the checkbox and sets its Configurable's value.</summary>
        public void Click()
        {
            config.Value = !config.Value;
        }
    }

    public class OpHoldButton : UIelement
    {
        public string text;
        public float _filled;
        public Color colorFill;
        public Color colorEdge;

        public OpHoldButton(Vector2 pos, float rad, string text, float fillTime)
        {
            this.text = text;
        }
    }
}
