/*
 * Hooks the game's dating-sim menu and its save-state code to do three jobs: animate four layered
 * illustrations frame by frame, send choice buttons marked "end" or "reset" to follow-up script
 * files picked from progress flags, and keep those flags as tagged markers inside the save string.
 * Static booleans record which endings and start orders have been reached. SaveState_LoadGame sets
 * them from markers found in the loaded string, SaveState_SaveToString appends markers for set
 * flags or strips them while resetProgress is set, and SingalMod reads them to choose the next
 * file. UpdateMod runs on every menu update: it first performs any pending progression save, then
 * steps each animation whose frame counter is not negative. OnEnable attaches the hooks, and Awake
 * registers the options interface once mods have initialized.
 */
using BepInEx;
using Color = UnityEngine.Color;
using HGSEngine.Config;
using BepInEx.Logging;
using System.IO;

namespace HGSEngine
{
    [BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
    public partial class HungerGamesSimulator : BaseUnityPlugin
    {
        //Info
        public const string PLUGIN_GUID = "evlezo.nightcatdatingsim";
        public const string PLUGIN_NAME = "Nightcat Dating Simulator";
        public const string PLUGIN_VERSION = "0.5.7";

        private Menu.MenuLabel modcreditsLabelLeft;

        //Overlay
        private string overlayBasename;
        /// <summary>
        /// Frame position kept as a float so fractional speeds add up across updates; the integer
        /// part picks the image number. UpdateMod only steps this animation while the value is 0 or
        /// more.
        /// </summary>
        private float overlayFrame;
        /// <summary>
        /// Frames added per update call; for example 0.25 keeps each image on screen for four
        /// updates before the integer part changes.
        /// </summary>
        private float overlaySpeed;
        private Menu.MenuIllustration overlay;

        //Textbar
        private string textbarBasename;
        /// <summary>
        /// Same frame and speed scheme as the overlay, driving UpdateTextbarAnim.
        /// </summary>
        private float textbarFrame;
        private float textbarSpeed;
        private Menu.MenuIllustration textbar;

        //EndBools
        public static bool beaten_FM_PATH;
        public static bool beaten_HB_PATH;
        public static bool beaten_MT_PATH;
        public static bool beaten_EC_PATH;
        public static bool beaten_MAIN_PATH;
        public bool graphics_loaded;
        public bool load_warning;
        public bool savedata_loaded;
        /// <summary>
        /// ResetCompletion clears these three along with the four earlier paths and the main path;
        /// SingalMod requires all three of them before it offers the final-path scripts.
        /// </summary>
        public static bool beaten_COMFORT_PATH;
        public static bool beaten_TRIO_PATH;
        public static bool beaten_BOUND_PATH;
        /// <summary>
        /// ResetCompletion leaves the ascended and peace-at-last flags alone; only
        /// ResetAllProgress, the save-wipe branch and the completion step in SingalMod clear them.
        /// </summary>
        public static bool beaten_ASCENDED_PATH;
        public static bool beaten_PEACEATLAST_PATH;

        private Menu.MenuLabel CompletionNote;
        /// <summary>
        /// Set to true by SaveState_LoadGame when the loaded string holds any of the known markers.
        /// </summary>
        private static bool loadProgress;
        /// <summary>
        /// When false, an "end" option switches the process to the credits screen instead of
        /// choosing a follow-up script.
        /// </summary>
        public static bool creditsDisabled;
        /// <summary>
        /// Set by SingalMod once both the ascended and peace-at-last flags are true; it is saved as
        /// the COMPLETECOMPLETE marker and selects the _COMPLETION variants of the start scripts.
        /// </summary>
        public static bool COMPLETION;
        /// <summary>
        /// While true, UpdateMod forces a progression save and SaveState_SaveToString strips
        /// markers instead of adding them; both places set it back to false afterwards.
        /// </summary>
        public static bool resetProgress;
        public static bool nightEnabled;

        //Animation
        public Menu.MenuIllustration slugcat;
        public Menu.MenuIllustration other;
        public Menu.MenuIllustration bg;
        public string slugcatBasename;
        public string otherBasename;
        /// <summary>
        /// The slugcat and other layers use the same float frame and speed scheme as the overlay,
        /// stepped by UpdateSlugcatAnim and UpdateOtherAnim.
        /// </summary>
        public float slugcatFrame;
        public float otherFrame;
        public float slugcatSpeed;
        public float otherSpeed;
        /// <summary>
        /// Read only in SingalMod, where it falls back to up_1.txt when the completion case does
        /// not apply.
        /// </summary>
        private static bool inNight;

        //quotes
        public static bool T1;
        public static bool T1B2;
        public static bool T1B2C3;
        public static bool T1C2;
        public static bool T1C2B3;
        public static bool C1;
        public static bool C1B2;
        public static bool C1B2T3;
        public static bool C1T2;
        public static bool C1T2B3;

        private static bool waitToLoad;


        float r;
        float g;
        float b;
        float rd;
        float gd;
        float bd;
        int rb;
        int gb;
        int bb;
        Color rgb;
        private Menu.MenuIllustration tempBG;
        /// <summary>
        /// Created lazily inside the OnModsInit hook in Awake; the ??= makes later calls reuse the
        /// same instance instead of building a new one.
        /// </summary>
        private static HGS_Config config;
        private decimal rgb_x;
        private decimal rgb_y;

        /// <summary>
        /// Advances the frame, builds the path "Content/&lt;basename&gt;_NNN.png", and wraps back
        /// to frame 1 at the first number with no file. For example, a frame of 11.6 with a speed
        /// of 0.5 becomes 12.1, which gives "_012"; if _012.png is missing, the layer shows _001
        /// instead. The images must therefore run without gaps from _001.
        /// </summary>
        public void UpdateSlugcatAnim()
        {
            slugcatFrame += slugcatSpeed;
            // The "000" format pads to three digits, so 7 becomes "007"; numbers above 999 simply
            // gain more digits.
            string fLeadingZeroes = ((int)slugcatFrame).ToString("000");

            // The platform separator keeps the relative path valid on every OS before
            // AssetManager.ResolveFilePath turns it into a full path.
            string[] nameList = new string[] { "Content", Path.DirectorySeparatorChar.ToString(), slugcatBasename, "_", fLeadingZeroes, ".png" };

            if (!System.IO.File.Exists(AssetManager.ResolveFilePath(string.Concat(nameList))))
            {
                // The reset sets the frame to exactly 1 and drops any fractional remainder, so the
                // next loop starts cleanly on _001.
                slugcatFrame = 1;
                fLeadingZeroes = ((int)slugcatFrame).ToString("000");
            }

            // The element name has no folder and no extension; LoadFile and SetElementByName both
            // look the image up by this name.
            slugcat.fileName = $"{slugcatBasename}_{fLeadingZeroes}";
            // LoadFile runs on every update here, even when the same frame is already loaded,
            // unlike UpdateOtherAnim, which checks the atlas first.
            slugcat.LoadFile("Content");
            slugcat.sprite.SetElementByName(slugcat.fileName);
        }


        /// <summary>
        /// Saved as the UPCOMPLETE marker and restored by SaveState_LoadGame; ResetAllProgress does
        /// not touch it, but the save-wipe branch clears it.
        /// </summary>
        public static bool corrUp;
        /// <summary>
        /// In SingalMod, these two flags send the "end" and "reset" options to corrUP_1.txt or
        /// truestart_1.txt, and they stop up_1COMPLETION.txt from being chosen.
        /// </summary>
        private static bool inLoadCheck_CorrUP;
  
        private static bool inLoadCheck_Warning;

        /// <summary>
        /// Works like UpdateSlugcatAnim, including the wrap to _001 at the first missing file, but
        /// asks Futile's atlas manager whether the frame's atlas already exists and only loads it
        /// from disk when it does not.
        /// </summary>
        public void UpdateOtherAnim()
        {
            otherFrame += otherSpeed;
            string fLeadingZeroes = ((int)otherFrame).ToString("000");

            string[] nameList = new string[] { "Content", Path.DirectorySeparatorChar.ToString(), otherBasename, "_", fLeadingZeroes, ".png" };

            if (!System.IO.File.Exists(AssetManager.ResolveFilePath(string.Concat(nameList))))
            {
                otherFrame = 1;
                fLeadingZeroes = ((int)otherFrame).ToString("000");
            }

            other.fileName = $"{otherBasename}_{fLeadingZeroes}";

            if (Futile.atlasManager.GetAtlasWithName(other.fileName) == null)
            {
                other.LoadFile("Content");
            }
            other.sprite.SetElementByName(other.fileName);
        }
        /// <summary>
        /// Attaches the dating-sim and save-state hooks when Unity enables the component; each hook
        /// receives the original method as orig.
        /// </summary>
        private void OnEnable() 
        {
            On.MoreSlugcats.DatingSim.InitNextFile += InitStartChange;
            On.MoreSlugcats.DatingSim.Update += UpdateMod;
            On.MoreSlugcats.DatingSim.Singal += SingalMod;

            On.SaveState.SaveToString += SaveState_SaveToString;
            On.SaveState.LoadGame += SaveState_LoadGame;
        }
        /// <summary>
        /// Registers the options interface inside the OnModsInit hook, so registration happens when
        /// the game initializes mods rather than while the plugin itself loads.
        /// </summary>
        public void Awake() {
            On.RainWorld.OnModsInit += (orig, self) =>  //initializes optionsinterface, cfg, etc.
            {
                // The original initialization runs first, so the game's own mod setup is finished
                // before the config is registered under this plugin's GUID.
                orig(self);
                MachineConnector.SetRegisteredOI(PLUGIN_GUID, config ??= new HGS_Config());
            };

        }
        /// <summary>
        /// Clears the five ending flags for the earlier paths, the three final-path prerequisites
        /// and every start-order flag. It leaves the ascended, peace-at-last and COMPLETION flags
        /// as they are.
        /// </summary>
        private void ResetCompletion()
        {
            beaten_FM_PATH = false;
            beaten_HB_PATH = false;
            beaten_MT_PATH = false;
            beaten_EC_PATH = false;
            beaten_MAIN_PATH = false;
            beaten_COMFORT_PATH = false;
            beaten_BOUND_PATH = false;
            beaten_TRIO_PATH = false;
            C1 = false;
            C1B2 = false;
            C1B2T3 = false;
            C1T2 = false;
            C1T2B3 = false;
            T1 = false;
            T1B2 = false;
            T1B2C3 = false;
            T1C2 = false;
            T1C2B3 = false;
        }
        /// <summary>
        /// Clears every ending flag, COMPLETION and all ten start-order flags. corrUp is not
        /// changed here.
        /// </summary>
        private void ResetAllProgress()
        {
            beaten_FM_PATH = false;
            beaten_HB_PATH = false;
            beaten_MT_PATH = false;
            beaten_EC_PATH = false;
            beaten_MAIN_PATH = false;
            beaten_COMFORT_PATH = false;
            beaten_BOUND_PATH = false;
            beaten_TRIO_PATH = false;
            beaten_ASCENDED_PATH = false;
            beaten_PEACEATLAST_PATH = false;
            COMPLETION = false;
            C1 = false;
            C1B2 = false;
            C1B2T3 = false;
            C1T2 = false;
            C1T2B3 = false;
            T1 = false;
            T1B2 = false;
            T1B2C3 = false;
            T1C2 = false;
            T1C2B3 = false;
        }
        /// <summary>
        /// Same stepping, file-exists wrap and reload-every-update pattern as UpdateSlugcatAnim,
        /// applied to the overlay layer.
        /// </summary>
        public void UpdateOverlayAnim()
        {
            overlayFrame += overlaySpeed;
            string fLeadingZeroes = ((int)overlayFrame).ToString("000");

            string[] nameList = new string[] { "Content", Path.DirectorySeparatorChar.ToString(), overlayBasename, "_", fLeadingZeroes, ".png" };

            if (!System.IO.File.Exists(AssetManager.ResolveFilePath(string.Concat(nameList))))
            {
                overlayFrame = 1;
                fLeadingZeroes = ((int)overlayFrame).ToString("000");
            }

            overlay.fileName = $"{overlayBasename}_{fLeadingZeroes}";
            overlay.LoadFile("Content");
            overlay.sprite.SetElementByName(overlay.fileName);
        }
        /// <summary>
        /// Same stepping and wrap pattern as UpdateSlugcatAnim, applied to the text bar layer.
        /// </summary>
        public void UpdateTextbarAnim()
        {
            this.textbarFrame += textbarSpeed;
            string fLeadingZeroes = ((int)this.textbarFrame).ToString("000");

            string[] nameList = new string[] { "Content", Path.DirectorySeparatorChar.ToString(), this.textbarBasename, "_", fLeadingZeroes, ".png" };

            if (!System.IO.File.Exists(AssetManager.ResolveFilePath(string.Concat(nameList))))
            {
                this.textbarFrame = 1;
                fLeadingZeroes = ((int)this.textbarFrame).ToString("000");
            }

            this.textbar.fileName = $"{this.textbarBasename}_{fLeadingZeroes}";
            this.textbar.LoadFile("Content");
            this.textbar.sprite.SetElementByName(this.textbar.fileName);
        }
        /// <summary>
        /// Runs on each dating-sim update. The pending reset save happens before orig, and the four
        /// animation layers are stepped after it, each only while its frame counter is 0 or more,
        /// so a negative counter switches that layer off.
        /// </summary>
        public void UpdateMod(On.MoreSlugcats.DatingSim.orig_Update orig, MoreSlugcats.DatingSim self)
        {
            if(resetProgress)
            {
                // Saves the current state while skipping maps and miscellaneous progression; the
                // flag is cleared right after, so this runs once per reset request.
                self.manager.rainWorld.progression.SaveToDisk(saveCurrentState: true, saveMaps: false, saveMiscProg: false);
                resetProgress = false;
                base.Logger.Log(LogLevel.Debug, "IT ACTUALLY RESET PROGRESS OMG PT1");

            }
            orig(self);

            if (this.overlayFrame >= 0f)
            {
                this.UpdateOverlayAnim();
            }
            if (this.textbarFrame >= 0f)
            {
                this.UpdateTextbarAnim();
            }
            if (this.slugcatFrame >= 0f)
            {
                this.UpdateSlugcatAnim();
            }
            if (this.otherFrame >= 0f)
            {
                this.UpdateOtherAnim();
            }
        }
        /// <summary>
        /// Replaces the original signal handling entirely, because orig is never called. A message
        /// only acts when it equals "OPTION" followed by a button index; for example "OPTION2"
        /// matches i = 2 and reads optionFiles[2]. Any other message does nothing.
        /// </summary>
        public void SingalMod(On.MoreSlugcats.DatingSim.orig_Singal orig, MoreSlugcats.DatingSim self, Menu.MenuObject sender, string message)
        {
            for (int i = 0; i < self.messageButtons.Count; i++)
            {
                if (message == "OPTION" + i)
                {
                    // ToLower makes "END", "End" and "end" all match.
                    if (self.optionFiles[i].ToLower() == "end")
                    {
                        if (creditsDisabled)
                        {
                            if (inLoadCheck_Warning)
                            {
                                self.InitNextFile("truestart_1.txt");
                            }
                            else if (inLoadCheck_CorrUP)
                            {
                                self.InitNextFile("corrUP_1.txt");
                            }
                            // The checks from here on are separate ifs rather than one else-if
                            // chain, so several InitNextFile calls can run in the same pass, in
                            // the order written. For example, with the main path beaten and
                            // COMPLETION false, difStart.txt is requested here and then again or
                            // replaced through the else branch below.
                            if (beaten_MAIN_PATH && !COMPLETION)
                            {
                                self.InitNextFile("difStart.txt");
                            }
                            if (beaten_MAIN_PATH && COMPLETION)
                            {
                                self.InitNextFile("difStart_COMPLETION.txt");
                            }
                            else
                            {
                                // Once the four earlier paths are all beaten, the difStart script
                                // is chosen, and COMPLETION picks its _COMPLETION variant.
                                if (beaten_FM_PATH && beaten_HB_PATH && beaten_MT_PATH && beaten_EC_PATH)
                                {
                                    if (!COMPLETION)
                                    {
                                        self.InitNextFile("difStart.txt");
                                    }
                                    else
                                    {                                      
                                        self.InitNextFile("difStart_COMPLETION.txt");
                                    }
                                }
                                else
                                {
                                    // up_1COMPLETION.txt is only used when neither load-check flag
                                    // is set; otherwise plain up_1.txt is used.
                                    if (COMPLETION && !inLoadCheck_CorrUP && !inLoadCheck_Warning)
                                    {
                                        self.InitNextFile("up_1COMPLETION.txt");
                                    }
                                    else
                                    {
                                        self.InitNextFile("up_1.txt");
                                    }
                                }
                                // The final paths need bound, comfort and trio beaten. finalPath_1
                                // is used when neither ascended nor peace-at-last is set,
                                // finalPathB_1 when only ascended is set, and finalPathA_1 when
                                // only peace-at-last is set. Each first calls ResetCompletion,
                                // which clears those three prerequisites.
                                if (beaten_BOUND_PATH && beaten_COMFORT_PATH && beaten_TRIO_PATH && !beaten_PEACEATLAST_PATH && !beaten_ASCENDED_PATH)
                                {
                          
                                    ResetCompletion();
                                    self.InitNextFile("finalPath_1.txt");
                                }
                                else
                                {
                                    if (beaten_ASCENDED_PATH && !beaten_PEACEATLAST_PATH && beaten_BOUND_PATH && beaten_COMFORT_PATH && beaten_TRIO_PATH)
                                    {

                                        ResetCompletion();
                                        self.InitNextFile("finalPathB_1.txt");
                                    }
                                    else
                                    {
                                        if (!beaten_ASCENDED_PATH && beaten_PEACEATLAST_PATH && beaten_BOUND_PATH && beaten_COMFORT_PATH && beaten_TRIO_PATH)
                                        {
                    
                                            ResetCompletion();
                                            self.InitNextFile("finalPathA_1.txt");
                                        }
                                    }
                                    // With both late endings reached, completion is recorded,
                                    // up_COMPLETION.txt is requested, and every ending and
                                    // start-order flag is cleared, including the two late ones
                                    // that ResetCompletion keeps.
                                    if (beaten_ASCENDED_PATH && beaten_PEACEATLAST_PATH)
                                    {
                           
                                        COMPLETION = true;
                                        self.InitNextFile("up_COMPLETION.txt");
                                        ResetCompletion();
                                        beaten_PEACEATLAST_PATH = false;
                                        beaten_ASCENDED_PATH = false;
                               
                                    }
                                    else
                                    {
                                        // inNight only matters when the completion case above did
                                        // not apply.
                                        if (inNight)
                                        {
                                            self.InitNextFile("up_1.txt");
                                        }           
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With credits enabled, an "end" option leaves the dating sim for the
                            // credits process and chooses no script.
                            self.manager.RequestMainProcessSwitch(ProcessManager.ProcessID.Credits);
                        }

                    }
                    else if (self.optionFiles[i].ToLower() == "reset")
                    {
                        // The "reset" option follows the same routing as the credits-disabled
                        // "end" path, but it runs whether or not creditsDisabled is set.
                        if (inLoadCheck_Warning)
                        {
                            self.InitNextFile("truestart_1.txt");
                        }
                        else if (inLoadCheck_CorrUP)
                        {
                            self.InitNextFile("corrUP_1.txt");
                        }
                        if (beaten_MAIN_PATH && !COMPLETION)
                        {
                            self.InitNextFile("difStart.txt");
                        }
                        if (beaten_MAIN_PATH && COMPLETION)
                        {
                            self.InitNextFile("difStart_COMPLETION.txt");
                        }
                        else
                        {
                            if (beaten_FM_PATH && beaten_HB_PATH && beaten_MT_PATH && beaten_EC_PATH)
                            {
                                if (!COMPLETION)
                                {
                                    self.InitNextFile("difStart.txt");
                                }
                                else
                                {
                                    self.InitNextFile("difStart_COMPLETION.txt");
                                }
                            }
                            else
                            {
                                if (COMPLETION && !inLoadCheck_CorrUP && !inLoadCheck_Warning)
                                {
                                    self.InitNextFile("up_1COMPLETION.txt");
                                }
                                else
                                {
                                    self.InitNextFile("up_1.txt");
                                }
                            }
                            if (beaten_BOUND_PATH && beaten_COMFORT_PATH && beaten_TRIO_PATH && !beaten_PEACEATLAST_PATH && !beaten_ASCENDED_PATH)
                            {

                                ResetCompletion();
                                self.InitNextFile("finalPath_1.txt");
                            }
                            else
                            {
                                if (beaten_ASCENDED_PATH && !beaten_PEACEATLAST_PATH && beaten_BOUND_PATH && beaten_COMFORT_PATH && beaten_TRIO_PATH)
                                {

                                    ResetCompletion();
                                    self.InitNextFile("finalPathB_1.txt");
                                }
                                else
                                {
                                    if (!beaten_ASCENDED_PATH && beaten_PEACEATLAST_PATH && beaten_BOUND_PATH && beaten_COMFORT_PATH && beaten_TRIO_PATH)
                                    {

                                        ResetCompletion();
                                        self.InitNextFile("finalPathA_1.txt");
                                    }
                                }
                                if (beaten_ASCENDED_PATH && beaten_PEACEATLAST_PATH)
                                {

                                    COMPLETION = true;
                                    self.InitNextFile("up_COMPLETION.txt");
                                    ResetCompletion();
                                    beaten_PEACEATLAST_PATH = false;
                                    beaten_ASCENDED_PATH = false;

                                }
                                else
                                {
                                    if (inNight)
                                    {
                                        self.InitNextFile("up_1.txt");
                                    }
                                }
                            }
                        }
                    }
                    else if (self.optionFiles[i].ToLower() == "start.txt")
                    {
                        // A "start.txt" option, in any letter case, is passed on as the name
                        // "START".
                        self.InitNextFile("START");
                    }
                    else
                    {
                        // Every other option name goes to InitNextFile unchanged, keeping its
                        // original letter case.
                        self.InitNextFile(self.optionFiles[i]);
                    }
                }
            }
        }
        //in my own way im doing the saveprocess myself. im inserting, wrappers in the game text. its not the best, but it works.
        public string SaveState_SaveToString(On.SaveState.orig_SaveToString orig, SaveState self) //self seems to be your savestate here
        {
            // The original save string is built first, so the markers always sit after the game's
            // own data; SaveState_LoadGame finds them with Contains wherever they appear.
            string text = orig(self);

            if (!resetProgress)
            {
                // Each marker is appended only when its flag is set and the text does not already
                // hold it, so repeated saves do not duplicate markers.
                if (beaten_FM_PATH && !text.Contains("FMCOMPLETE"))
                {
                    text += "<svA>FMCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Family Ending saved.");
                }
                if (beaten_MT_PATH && !text.Contains("MTCOMPLETE"))
                {
                    text += "<svA>MTCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Mates Ending saved.");
                }
                if (beaten_HB_PATH && !text.Contains("HBCOMPLETE"))
                {
                    text += "<svA>HBCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Hunting Buddies Ending saved.");
                }
                if (beaten_EC_PATH && !text.Contains("ECCOMPLETE"))
                {
                    text += "<svA>ECCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Echo Ending saved.");
                }
                if (beaten_BOUND_PATH && !text.Contains("BOUNDCOMPLETE"))
                {
                    text += "<svA>BOUNDCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Bound Ending saved.");
                }
                if (beaten_COMFORT_PATH && !text.Contains("COMFORTCOMPLETE"))
                {
                    text += "<svA>COMFORTCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Comfort Ending saved.");
                }
                if (beaten_MAIN_PATH && !text.Contains("MAINCOMPLETE"))
                {
                    text += "<svA>MAINCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Main Ending saved.");
                }
                if (beaten_TRIO_PATH && !text.Contains("TRIOCOMPLETE"))
                {
                    text += "<svA>TRIOCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Trio Ending saved.");
                }
                if (beaten_PEACEATLAST_PATH && !text.Contains("PEACEATLASTCOMPLETE"))
                {
                    text += "<svA>PEACEATLASTCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Peace At Last Ending saved.");
                }
                if (beaten_ASCENDED_PATH && !text.Contains("ASCENDEDCOMPLETE"))
                    {
                    text += "<svA>ASCENDEDCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Ascended Ending saved.");
                }
                if (COMPLETION && !text.Contains("COMPLETECOMPLETE"))
                {
                    text += "<svA>COMPLETECOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "Completion saved.");
                }
                if (corrUp && !text.Contains("UPCOMPLETE"))
                {
                    text += "<svA>UPCOMPLETE<svB>";
                    base.Logger.Log(LogLevel.Info, "corrUP unlock saved.");
                }
                //start data
                if (C1 && !text.Contains("<svA>C1<svB>"))
                {
                    text += "<svA>C1<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: COMFORT-");
                }
                if (C1B2 && !text.Contains("<svA>C1B2<svB>"))
                {
                    text += "<svA>C1B2<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: COMFORT-BOUND");

                }
                if (C1B2T3 && !text.Contains("<svA>C1B2T3<svB>"))
                {
                    text += "<svA>C1B2T3<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: COMFORT-BOUND-TRIO");

                }
                if (C1T2 && !text.Contains("<svA>C1T2<svB>"))
                {
                    text += "<svA>C1T2<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: COMFORT-TRIO");

                }
                if (C1T2B3 && !text.Contains("<svA>C1T2B3<svB>"))
                {
                    text += "<svA>C1T2B3<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: COMFORT-TRIO-BOUND");

                }
                if (T1 && !text.Contains("<svA>T1<svB>"))
                {
                    text += "<svA>T1<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: TRIO-");

                }
                if (T1B2 && !text.Contains("<svA>T1B2<svB>"))
                {
                    text += "<svA>T1B2<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: TRIO-BOUND");

                }
                if (T1B2C3 && !text.Contains("<svA>T1B2C3<svB>"))
                {
                    text += "<svA>T1B2C3<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: TRIO-BOUND-COMFORT");

                }
                if (T1C2 && !text.Contains("<svA>T1C2<svB>"))
                {
                    text += "<svA>T1C2<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: TRIO-COMFORT");

                }
                if (T1C2B3 && !text.Contains("<svA>T1C2B3<svB>"))
                {
                    text += "<svA>T1C2B3<svB>";
                    base.Logger.Log(LogLevel.Info, "SAVED: TRIO-COMFORT-BOUND");

                }



            }
            // everything above here saves endings, everything below wipes them
            else
            {
                // The wipe branch removes every occurrence of each marker with Replace and clears
                // the matching flag, so the returned string carries no progress.
                if (text.Contains("FMCOMPLETE"))
                {
                    text = text.Replace("<svA>FMCOMPLETE<svB>", "");
                    beaten_FM_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Family ending.. unsaved?");
                }
                if (text.Contains("MTCOMPLETE"))
                {
                    text = text.Replace("<svA>MTCOMPLETE<svB>", "");
                    beaten_MT_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Mates ending.. unsaved?");
                }
                if (text.Contains("HBCOMPLETE"))
                {
                    text = text.Replace("<svA>HBCOMPLETE<svB>", "");
                    beaten_HB_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Hunting Buddies ending.. unsaved?");
                }
                if (text.Contains("ECCOMPLETE"))
                {
                    text = text.Replace("<svA>ECCOMPLETE<svB>", "");
                    beaten_EC_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Echo ending.. unsaved?");
                }
                if (text.Contains("BOUNDCOMPLETE"))
                {
                    text = text.Replace("<svA>BOUNDCOMPLETE<svB>", "");
                    beaten_BOUND_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Bound ending.. unsaved?");
                }
                if (text.Contains("COMFORTCOMPLETE"))
                {
                    text = text.Replace("<svA>COMFORTCOMPLETE<svB>", "");
                    beaten_COMFORT_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Comfort ending.. unsaved?");
                }
                if (text.Contains("MAINCOMPLETE"))
                {
                    text = text.Replace("<svA>MAINCOMPLETE<svB>", "");
                    beaten_MAIN_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Main ending.. unsaved?");
                }
                if (text.Contains("TRIOCOMPLETE"))
                {
                    text = text.Replace("<svA>TRIOCOMPLETE<svB>", "");
                    beaten_TRIO_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Trio ending.. unsaved?");
                }
                if (text.Contains("PEACEATLASTCOMPLETE"))
                {
                    text = text.Replace("<svA>PEACEATLASTCOMPLETE<svB>", "");
                    beaten_PEACEATLAST_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Peace At Last ending.. unsaved?");
                }
                if (text.Contains("ASCENDEDCOMPLETE"))
                {
                    text = text.Replace("<svA>ASCENDEDCOMPLETE<svB>", "");
                    beaten_ASCENDED_PATH = false;
                    base.Logger.Log(LogLevel.Info, "Ascended ending.. unsaved?");
                }
                if (text.Contains("COMPLETECOMPLETE"))
                {
                    text = text.Replace("<svA>COMPLETECOMPLETE<svB>", "");
                    COMPLETION = false;
                    base.Logger.Log(LogLevel.Info, "Completion.. unsaved?");
                }
                if (text.Contains("UPCOMPLETE"))
                {
                    text = text.Replace("<svA>UPCOMPLETE<svB>", "");
                    corrUp = false;
                    base.Logger.Log(LogLevel.Info, "Beginning ending.. unsaved?");
                }
                if (text.Contains("<svA>C1<svB>"))
                {
                    text = text.Replace("<svA>C1<svB>", "");
                    C1 = false;
                    base.Logger.Log(LogLevel.Info, "C1 RESET");
                }
                if (text.Contains("<svA>C1B2<svB>"))
                {
                    text = text.Replace("<svA>C1B2<svB>", "");
                    C1B2 = false;
                    base.Logger.Log(LogLevel.Info, "C1B2 RESET");

                }
                if (text.Contains("<svA>C1B2T3<svB>"))
                {
                    text = text.Replace("<svA>C1B2T3<svB>", "");
                    C1B2T3 = false;
                    base.Logger.Log(LogLevel.Info, "C1B2T3 RESET");

                }
                if (text.Contains("<svA>C1T2<svB>"))
                {
                    text = text.Replace("<svA>C1T2<svB>", "");
                    C1T2 = false;
                    base.Logger.Log(LogLevel.Info, "C1T2 RESET");

                }
                // The matching Replace still removes the full delimited marker, as in the other
                // checks.
                if (text.Contains("<svA>C1T2B3"))
                {
                    text = text.Replace("<svA>C1T2B3<svB>", "");
                    C1T2B3 = false;
                    base.Logger.Log(LogLevel.Info, "C1T2B3 RESET");

                }
                if (text.Contains("<svA>T1<svB>"))
                {
                    text = text.Replace("<svA>T1<svB>", "");
                    T1 = false;
                    base.Logger.Log(LogLevel.Info, "T1 RESET");

                }
                if (text.Contains("<svA>T1B2<svB>"))
                {
                    text = text.Replace("<svA>T1B2<svB>", "");
                    T1B2 = false;
                    base.Logger.Log(LogLevel.Info, "T1B2 RESET");

                }
                if (text.Contains("<svA>T1B2C3<svB>"))
                {
                    text = text.Replace("<svA>T1B2C3<svB>", "");
                    T1B2C3 = false;
                    base.Logger.Log(LogLevel.Info, "T1B2C3 RESET");

                }
                if (text.Contains("<svA>T1C2<svB>"))
                {
                    text = text.Replace("<svA>T1C2<svB>", "");
                    T1C2 = false;
                    base.Logger.Log(LogLevel.Info, "T1C2 RESET");

                }
                if (text.Contains("<svA>T1C2B3<svB>"))
                {
                    text = text.Replace("<svA>T1C2B3<svB>", "");
                    T1C2B3 = false;
                    base.Logger.Log(LogLevel.Info, "T1C2B3 RESET");

                }
                // ResetAllProgress also clears flags whose markers were not in this string;
                // clearing resetProgress afterwards makes the next save append markers again.
                ResetAllProgress();
                resetProgress = false;
                base.Logger.Log(LogLevel.Debug, "IT ACTUALLY RESET PROGRESS OMG PT2");
            }
            return text;

        }
        /// <summary>
        /// Scans the incoming save string for markers before the original load runs. Flags are only
        /// ever set to true here, so a flag already set stays set even when this string lacks its
        /// marker.
        /// </summary>
        public void SaveState_LoadGame(On.SaveState.orig_LoadGame orig, SaveState self, string str, RainWorldGame game)
        {
            // The ending checks look for the bare marker name without delimiters, matching how
            // SaveState_SaveToString tests for them before appending.
            if (str.Contains("FMCOMPLETE"))
            {
                beaten_FM_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Family Ending loaded.");
            }
            if (str.Contains("MTCOMPLETE"))
            {
                beaten_MT_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Mates Ending loaded.");
            }
            if (str.Contains("HBCOMPLETE"))
            {
                beaten_HB_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Hunting Buddies Ending loaded.");
            }
            if (str.Contains("TRIOCOMPLETE"))
            {
                beaten_TRIO_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Trio Ending loaded.");
            }
            if (str.Contains("BOUNDCOMPLETE"))
            {
                beaten_BOUND_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Bound Ending loaded.");
            }
            if (str.Contains("COMFORTCOMPLETE"))
            {
                beaten_COMFORT_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Comfort Ending loaded.");
            }
            if (str.Contains("ASCENDEDCOMPLETE"))
            {
                beaten_ASCENDED_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Ascended Ending loaded.");
            }
            if (str.Contains("PEACEATLASTCOMPLETE"))
            {
                beaten_PEACEATLAST_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Peace At Last Ending loaded.");
            }
            if (str.Contains("COMPLETECOMPLETE"))
            {
                COMPLETION = true;
                base.Logger.Log(LogLevel.Debug, "Completion data loaded.");
            }
            if (str.Contains("ECCOMPLETE"))
            {
                beaten_EC_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Echo Ending loaded.");
            }
            if (str.Contains("MAINCOMPLETE"))
            {
                beaten_MAIN_PATH = true;
                base.Logger.Log(LogLevel.Debug, "Main Ending loaded.");
            }
            if (str.Contains("UPCOMPLETE"))
            {
                corrUp = true;
                base.Logger.Log(LogLevel.Debug, "corrUP loaded.");
            }

            // Start-order flags need the delimited form; "<svA>T1B2C3<svB>" alone sets only T1B2C3
            // and not T1 or T1B2.
            if (str.Contains("<svA>T1<svB>"))
            {
                T1 = true;
                base.Logger.Log(LogLevel.Debug, "T1 loaded.");
            }
            if (str.Contains("<svA>T1B2<svB>"))
            {
                T1B2 = true;
                base.Logger.Log(LogLevel.Debug, "T1B2 loaded.");
            }
            if (str.Contains("<svA>T1B2C3<svB>"))
            {
                T1B2C3 = true;
                base.Logger.Log(LogLevel.Debug, "T1B2C3 loaded.");
            }
            if (str.Contains("<svA>T1C2<svB>"))
            {
                T1C2 = true;
                base.Logger.Log(LogLevel.Debug, "T1C2 loaded.");
            }
            if (str.Contains("<svA>T1C2B3<svB>"))
            {
                T1C2B3 = true;
                base.Logger.Log(LogLevel.Debug, "T1C2B3 loaded.");
            }
            if (str.Contains("<svA>C1<svB>"))
            {
                C1 = true;
                base.Logger.Log(LogLevel.Debug, "C1 loaded.");
            }
            if (str.Contains("<svA>C1B2<svB>"))
            {
                C1B2 = true;
                base.Logger.Log(LogLevel.Debug, "C1B2 loaded.");
            }
            if (str.Contains("<svA>C1B2T3<svB>"))
            {
                C1B2T3 = true;
                base.Logger.Log(LogLevel.Debug, "C1B2T3 loaded.");
            }
            if (str.Contains("<svA>C1T2<svB>"))
            {
                C1T2 = true;
                base.Logger.Log(LogLevel.Debug, "C1T2 loaded.");
            }
            if (str.Contains("<svA>C1T2B3<svB>"))
            {
                C1T2B3 = true;
                base.Logger.Log(LogLevel.Debug, "C1T2B3 loaded.");
            }
            //check if any strings exist
            if (str.Contains("FMCOMPLETE") || str.Contains("MTCOMPLETE") || str.Contains("HBCOMPLETE") || str.Contains("ECCOMPLETE") || str.Contains("TRIOCOMPLETE") || str.Contains("MAINCOMPLETE") || str.Contains("BOUNDCOMPLETE") || str.Contains("COMFORTCOMPLETE") || str.Contains("ASCENDEDCOMPLETE") || str.Contains("PEACEATLASTCOMPLETE") || str.Contains("COMPLETECOMPLETE") || str.Contains("UPCOMPLETE") || str.Contains("<svA>T1<svB>") || str.Contains("<svA>T1B2<svB>") || str.Contains("<svA>T1B2C3<svB>") || str.Contains("<svA>T1C2<svB>") || str.Contains("<svA>T1C2B3<svB>") || str.Contains("<svA>C1<svB>") || str.Contains("<svA>C1B2<svB>") || str.Contains("<svA>C1B2T3<svB>") || str.Contains("<svA>C1T2<svB>") || str.Contains("<svA>C1T2B3<svB>"))
            {
                // The combined check above repeats every marker test, so loadProgress is set
                // whenever at least one known marker was found.
                base.Logger.Log(LogLevel.Debug, "a");
                loadProgress = true;
            }
            // The original load receives the string unchanged, markers included, after the flags
            // have been set.
            orig(self, str, game);
        }
    }
}
