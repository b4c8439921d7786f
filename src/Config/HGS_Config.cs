/*
 * Builds the Remix options tab for the mod and copies its settings into static flags on
 * HungerGamesSimulator every frame. Initialize lays out a night mode checkbox, a credits checkbox
 * and a hold button labelled for resetting progress. Reset takes two steps: when that hold button
 * fills completely, Update calls createButton, which adds a red confirm hold button. When the
 * confirm button fills, Update sets HungerGamesSimulator.resetProgress and empties the button
 * again. Initialize must run before Update, because Update reads the elements that Initialize
 * creates.
 */
using BepInEx;
using UnityEngine;
using Menu.Remix.MixedUI;

namespace HGSEngine.Config;

[BepInPlugin(HungerGamesSimulator.PLUGIN_GUID, HungerGamesSimulator.PLUGIN_NAME, HungerGamesSimulator.PLUGIN_VERSION)]
class HGS_Config : OptionInterface
{
    /// <summary>
    /// Bound in the constructor under the key "night_mode". Update reads its Value every frame.
    /// </summary>
    public static Configurable<bool> NightToggle;
    /// <summary>
    /// Copy of NightToggle.Value, refreshed in Update.
    /// </summary>
    public static bool SelectedNight = false;
    private OpCheckBox NightCheck;

    public static Configurable<bool> CreditToggle;
    /// <summary>
    /// Holds the inverse of CreditToggle.Value and is passed on as
    /// HungerGamesSimulator.creditsDisabled.
    /// </summary>
    public static bool SelectedCredit = false;
    private OpCheckBox CreditCheck;

    public static Configurable<bool> ResetToggle;
    public static bool SelectedReset = false;
    private OpHoldButton ResetCheck;

    public static Configurable<bool> ResetButtonToggle;
    public static bool SelectedResetButton = false;
    private OpHoldButton ResetButtonCheck;
    /// <summary>
    /// Set once the confirm button is added, so it is added at most once each time the tab is built.
    /// </summary>
    public static bool ResetButtonCreated = false;
    
    public void OnEnable()
    {
    }
    public HGS_Config()
    {
        // Binding happens in the constructor so the Configurables exist before Initialize builds
        // checkboxes from them. Every key defaults to false.
        NightToggle = config.Bind("night_mode", defaultValue: false, new ConfigurableInfo("Enable or disable night mode."));
        CreditToggle = config.Bind("credit_enable", defaultValue: false, new ConfigurableInfo("Disable credits, so you don't accidentally exit the sim."));
        ResetToggle = config.Bind("reset_enable", defaultValue: false, new ConfigurableInfo("Resets all progress. Hold to continue."));
        ResetButtonToggle = config.Bind("reset_button_enable", defaultValue: false, new ConfigurableInfo("WARNING: THIS BUTTON WILL ERASE *ALL* PROGRESS!"));
    }

    public void createButton()
    {
        // Update calls this on every frame while the first button stays full, so this guard keeps
        // duplicate elements off the tab.
        if (!ResetButtonCreated)
        {
            // The label spans x 238 to 298 (pos minus 62, width 60), and the confirm button sits
            // at (302, 240), below the first reset button.
            Vector2 pos = new Vector2(300f, 260f);
            {
                var opTab = Tabs[0];
                var array =
                new UIelement[]
                {
                    new OpLabel(pos - new Vector2(62,0),new Vector2(60,24), "Reset ALL Progress")
                    {
                        alignment = FLabelAlignment.Center,
                        verticalAlignment = OpLabel.LabelVAlignment.Center,
                        description = "WARNING: THIS WILL RESET *ALL* PROGRESS!"
                    },
                    ResetButtonCheck = new OpHoldButton(pos + new Vector2(2, -20), 2f, "RESET SIM", 500f),
                };
                opTab.AddItems(array);
            }
            ResetButtonCheck.colorFill = new Color(1, 0f, 0f);
            ResetButtonCheck.colorEdge = new Color(0.21568628f, 0, 0f);
            // Emptying the first button stops Update's full check from calling createButton again
            // on later frames.
            ResetCheck._filled = 0f;
            ResetButtonCreated = true;
        }
    }
    public override void Initialize()
    { 
        base.Initialize();
        Vector2 vector2 = new Vector2(300f, 450f);
        // The tab is rebuilt from scratch, so ResetButtonCreated is cleared: the new tab has no
        // confirm button yet.
        this.Tabs = new OpTab[] { new OpTab(this, "") };
        ResetButtonCreated = false;
        {
            var opTab = Tabs[0];
            var array =
            new UIelement[]
            {
                new OpLabel(vector2 - new Vector2(-5,0),new Vector2(100,24), "Nightmode")
                {
                    alignment = FLabelAlignment.Center,
                    verticalAlignment = OpLabel.LabelVAlignment.Center,
                    description = NightToggle.info.description
                },
                NightCheck = new OpCheckBox(NightToggle, vector2 + new Vector2(2, 0)),  
            };
            opTab.AddItems(array);
        }

        // Rows step downward: night mode at y 450, credits at 421, then the reset row at 361 after
        // the larger gap.
        vector2.y -= 29f;
        {
            var opTab = Tabs[0];
            var array =
            new UIelement[]
            {
                new OpLabel(vector2 - new Vector2(102,0),new Vector2(100,24), "Credits")
                {
                    alignment = FLabelAlignment.Center,
                    verticalAlignment = OpLabel.LabelVAlignment.Center,
                    description = CreditToggle.info.description
                },
                CreditCheck = new OpCheckBox(CreditToggle, vector2 + new Vector2(2, 0)),  
            };
            opTab.AddItems(array);
        }

        vector2.y -= 60f;
        {
            var opTab = Tabs[0];
            var array =
            new UIelement[]
            {
                new OpLabel(vector2 - new Vector2(82,0),new Vector2(80,24), "Reset Progress")
                {
                    alignment = FLabelAlignment.Center,
                    verticalAlignment = OpLabel.LabelVAlignment.Center,
                    description = "Reset all dating sim progress."
                },
                ResetCheck = new OpHoldButton(vector2 + new Vector2(2, -20), 5f, "Reset progress", 300f),
            };
            opTab.AddItems(array);
        }
 
        vector2.y -= 29f;
    }
    public override void Update()
    {
        base.Update();
        // This runs every frame, so the flags follow the boxes while the menu is open.
        SelectedNight = NightToggle.Value;
        HungerGamesSimulator.nightEnabled = SelectedNight;
        // The stored value is inverted: a checked credit_enable box gives creditsDisabled false.
        SelectedCredit = !CreditToggle.Value;
        HungerGamesSimulator.creditsDisabled = SelectedCredit;
        // A _filled value of 1 means the hold has completed.
        if (ResetCheck._filled == 1f)
        {
            createButton();
        }
        // ResetButtonCheck is only assigned inside createButton, so this guard keeps Update from
        // reading it before it exists.
        if (ResetButtonCreated)
        {
            if (ResetButtonCheck._filled == 1f)
            {
                HungerGamesSimulator.resetProgress = true;
                // Emptying the button stops resetProgress from being set again on the next frame.
                ResetButtonCheck._filled = 0f;
            }
        }

    }
}
