using System.Globalization;
using System.IO;

namespace HGSEngine
{
    public partial class HungerGamesSimulator
    {
        /// <summary>
        /// Hooks InitNextFile. "START" opens start.txt, which also runs the load check. After the game
        /// opens the file, the four layers are set from its header: line 0 the slugcat, line 1 the other
        /// character, line 2 (which the game skips) the overlay and the text bar, separated by a space.
        /// Reaching an ending file records its flag, and for Comfort, Trio and Bound the route flag.
        /// </summary>
        public void InitStartChange(On.MoreSlugcats.DatingSim.orig_InitNextFile orig, MoreSlugcats.DatingSim self, string fileName)
        {
            if (fileName == "START")
            {
                fileName = "start.txt";
            }
            if (fileName == "start.txt")
            {
                inLoadCheck_Warning = !loadProgress;
                inLoadCheck_CorrUP = corrUp;
            }
            inNight = nightEnabled;
            orig(self, fileName);

            string[] nameList = new string[] { "Content", Path.DirectorySeparatorChar.ToString(), "text_eng", Path.DirectorySeparatorChar.ToString(), fileName };
            string[] header = File.ReadAllLines(AssetManager.ResolveFilePath(string.Concat(nameList)));
            string[] layers = header[2].Split(' ');

            slugcat = self.slugcat;
            other = self.other;
            // The overlay and the text bar are added to the scene's first page once per scene.
            if (overlay == null || !self.pages[0].subObjects.Contains(overlay))
            {
                self.pages[0].subObjects.Add(overlay = new Menu.MenuIllustration(self, self.pages[0], layers[0]));
                self.pages[0].subObjects.Add(textbar = new Menu.MenuIllustration(self, self.pages[0], layers[1]));
            }
            slugcatFrame = SetLayer(header[0], out slugcatBasename, out slugcatSpeed);
            otherFrame = SetLayer(header[1], out otherBasename, out otherSpeed);
            overlayFrame = SetLayer(layers[0], out overlayBasename, out overlaySpeed);
            textbarFrame = SetLayer(layers[1], out textbarBasename, out textbarSpeed);

            switch (fileName)
            {
                case "FMCOMPLETE.txt": beaten_FM_PATH = true; break;
                case "HBCOMPLETE.txt": beaten_HB_PATH = true; break;
                case "MTCOMPLETE.txt": beaten_MT_PATH = true; break;
                case "ECCOMPLETE.txt": beaten_EC_PATH = true; break;
                case "MAINCOMPLETE.txt": beaten_MAIN_PATH = true; break;
                case "ASCENDEDCOMPLETE.txt": beaten_ASCENDED_PATH = true; break;
                case "PEACEATLASTCOMPLETE.txt": beaten_PEACEATLAST_PATH = true; break;
                case "UPCOMPLETE.txt": corrUp = true; break;
                // The route flag spells the order in which Comfort, Trio and Bound were finished.
                case "COMFORTCOMPLETE.txt":
                    C1 |= !beaten_TRIO_PATH && !beaten_BOUND_PATH;
                    T1C2 |= T1 && !beaten_BOUND_PATH;
                    T1B2C3 |= T1B2;
                    beaten_COMFORT_PATH = true;
                    break;
                case "TRIOCOMPLETE.txt":
                    T1 |= !beaten_COMFORT_PATH && !beaten_BOUND_PATH;
                    C1T2 |= C1 && !beaten_BOUND_PATH;
                    C1B2T3 |= C1B2;
                    beaten_TRIO_PATH = true;
                    break;
                case "BOUNDCOMPLETE.txt":
                    C1B2 |= C1 && !beaten_TRIO_PATH;
                    T1B2 |= T1 && !beaten_COMFORT_PATH;
                    C1T2B3 |= C1T2;
                    T1C2B3 |= T1C2;
                    beaten_BOUND_PATH = true;
                    break;
            }
        }

        /// <summary>
        /// A name of the form &lt;basename&gt;_anim_&lt;speed&gt; animates the layer from frame 0; anything
        /// else is a still, and the layer's animation is off (frame -1).
        /// </summary>
        private static float SetLayer(string name, out string basename, out float speed)
        {
            int anim = name.IndexOf("_anim_");
            basename = anim < 0 ? name : name.Substring(0, anim);
            speed = anim < 0 ? 0f : float.Parse(name.Substring(anim + "_anim_".Length), CultureInfo.InvariantCulture);
            return anim < 0 ? -1f : 0f;
        }
    }
}
