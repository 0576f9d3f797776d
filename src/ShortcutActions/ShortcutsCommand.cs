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

        protected override void Run(string actionParameter, int value) =>
            this.Plugin.SendKeyboardShortcut(this.shortcutsManager.GetKeyboardShortcut(actionParameter));
    }
}
