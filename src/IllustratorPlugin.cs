namespace Zalbevan.IllustratorPlugin
{
    using System.Web;
    using Zalbevan.IllustratorPlugin.ShortcutActions;

    /// <summary>
    /// The plug-in the host loads: it creates the readers, parsers and managers, joins them, and
    /// registers one action for each kind and the "Sliders" adjustment of the wheel tools.
    /// </summary>
    public class IllustratorPlugin : Plugin
    {
        public override void Load()
        {
            var fileSystemManager = new FileSystemManager();
            var shortcutsManager = new ShortcutsManager(
                new ShortcutsFileReader(new ShortcutsParser()),
                new PreferencesReader(fileSystemManager),
                fileSystemManager,
                new ShortcutActionParameterBuilder(new ShortcutNamesReader(fileSystemManager, new ShortcutNamesParser())));
            shortcutsManager.Load();

            var scriptsSender = new ScriptsSender(ScriptPanelClient.SendScript);
            var scriptsManager = new ScriptsManager(new ScriptsReader(fileSystemManager), new ScriptsActionParametersManager(scriptsSender));
            var menuCommandsManager = new MenuCommandsManager(new MenuCommandsReader());

            this.RegisterAction(new ShortcutsCommand(shortcutsManager));
            this.RegisterAction(new ScriptCommand("MenuCommands", "ExecuteMenuCommand", menuCommandsManager.GetPluginActionParameters, scriptsManager, scriptsSender));
            this.RegisterAction(new ScriptCommand("Brushes", "ApplyBrush", scriptsManager.GetBrushActionParameters, scriptsManager, scriptsSender));
            this.RegisterAction(new ScriptCommand("GraphicStyles", "ApplyStyle", scriptsManager.GetStyleActionParameters, scriptsManager, scriptsSender));
            // A folder script's body is the path of its file, which the embedded script runs; the
            // path is escaped for the script's string literal, so its backslashes reach it unchanged.
            this.RegisterAction(new ScriptCommand("Scripts", "RunScriptFile", scriptsManager.GetIllustratorsDefaultScriptsActionParameters, scriptsManager, scriptsSender, name => HttpUtility.JavaScriptStringEncode(scriptsManager.GetScript(name).ScriptBody)));
            this.RegisterAction(new SlidersAdjustment(scriptsManager, scriptsSender));
        }
    }
}
