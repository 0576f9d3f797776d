namespace Zalbevan.IllustratorPlugin.ShortcutActions
{
    /// <summary>
    /// Offers the shortcuts of Illustrator's active shortcut set; running one sends its key
    /// combination to Illustrator.
    /// </summary>
    public class ShortcutsCommand : PluginAction
    {
        private readonly IShortcutsManager shortcutsManager;

        public ShortcutsCommand(IShortcutsManager shortcutsManager)
            : base("Shortcuts")
        {
            this.shortcutsManager = shortcutsManager;
        }

        public override PluginActionParameter[] GetParameters() => this.shortcutsManager.GetPluginActionParameters();

        /// <summary>
        /// Sends nothing, with a warning, for a name that has no shortcut.
        /// </summary>
        protected override void Run(string actionParameter, int value)
        {
            var keyboardShortcut = this.shortcutsManager.GetKeyboardShortcut(actionParameter);
            if (keyboardShortcut is null)
            {
                Tracer.Warning("No keyboard shortcut for " + actionParameter);
                return;
            }

            this.Plugin.SendKeyboardShortcut(keyboardShortcut);
        }
    }
}
