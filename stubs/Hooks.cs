// Stand-in for the game's generated hook assembly (On.*): for each hooked method an orig_X and a hook_X
// delegate and an event. Chain_X wraps the game's own part in the attached hooks, the last attached
// outermost, each hook's orig being the next one.
using System;

namespace On
{
    internal static class HookChain
    {
        /// <summary>
        /// In this stub, hooks take effect only through the Chain_X calls inside the stub methods,
        /// which rebuild the chain on every call; the generated hook assembly instead patches the
        /// game method itself when a hook is attached.
        /// </summary>
        internal static T Wrap<T>(Delegate hooks, T orig, Func<Delegate, T, T> wrap)
        {
            foreach (var hook in hooks?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                orig = wrap(hook, orig);
            }
            return orig;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static orig_OnModsInit Chain_OnModsInit(orig_OnModsInit own) =>
            HookChain.Wrap(OnModsInit, own, (hook, orig) => self => ((hook_OnModsInit)hook)(orig, self));
    }

    public static class SaveState
    {
        public delegate string orig_SaveToString(global::SaveState self);
        public delegate string hook_SaveToString(orig_SaveToString orig, global::SaveState self);
        public static event hook_SaveToString SaveToString;

        public delegate void orig_LoadGame(global::SaveState self, string str, global::RainWorldGame game);
        public delegate void hook_LoadGame(orig_LoadGame orig, global::SaveState self, string str, global::RainWorldGame game);
        public static event hook_LoadGame LoadGame;

        internal static orig_SaveToString Chain_SaveToString(orig_SaveToString own) =>
            HookChain.Wrap(SaveToString, own, (hook, orig) => self => ((hook_SaveToString)hook)(orig, self));

        internal static orig_LoadGame Chain_LoadGame(orig_LoadGame own) =>
            HookChain.Wrap(LoadGame, own, (hook, orig) => (self, str, game) => ((hook_LoadGame)hook)(orig, self, str, game));
    }
}

namespace On.MoreSlugcats
{
    public static class DatingSim
    {
        public delegate void orig_InitNextFile(global::MoreSlugcats.DatingSim self, string fileName);
        public delegate void hook_InitNextFile(orig_InitNextFile orig, global::MoreSlugcats.DatingSim self, string fileName);
        public static event hook_InitNextFile InitNextFile;

        public delegate void orig_Update(global::MoreSlugcats.DatingSim self);
        public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.DatingSim self);
        public static event hook_Update Update;

        public delegate void orig_Singal(global::MoreSlugcats.DatingSim self, global::Menu.MenuObject sender, string message);
        public delegate void hook_Singal(orig_Singal orig, global::MoreSlugcats.DatingSim self, global::Menu.MenuObject sender, string message);
        public static event hook_Singal Singal;

        internal static orig_InitNextFile Chain_InitNextFile(orig_InitNextFile own) =>
            HookChain.Wrap(InitNextFile, own, (hook, orig) => (self, fileName) => ((hook_InitNextFile)hook)(orig, self, fileName));

        internal static orig_Update Chain_Update(orig_Update own) =>
            HookChain.Wrap(Update, own, (hook, orig) => self => ((hook_Update)hook)(orig, self));

        internal static orig_Singal Chain_Singal(orig_Singal own) =>
            HookChain.Wrap(Singal, own, (hook, orig) => (self, sender, message) => ((hook_Singal)hook)(orig, self, sender, message));
    }
}
