/*
 * Contracts that wire the plug-in's parts together. IFileSystemManager supplies the paths that the
 * preferences, shortcut-names and scripts readers open. Parsers turn file text into dictionaries,
 * and readers supply that text from disk or from embedded resources. The managers combine these
 * results into PluginActionParameter lists for the host's actions. IScriptsSender carries script
 * text to Illustrator and back.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System.Collections.Generic;

    public interface IFileSystemManager
    {
        string PreferencesFilePath { get; }

        string SettingsFolderPath { get; }

        string ShortcutsSetFilenameExtension { get; }

        string LocalizationDirectory { get; }

        string DefaultScriptsFolder { get; }

        string ShortcutNamesFilePath { get; }
    }

    public interface IMenuCommandsReader
    {
        Dictionary<string, CommandInfo> ReadMenuCommandsFromResources();
    }

    public interface IMenuCommandsManager
    {
        PluginActionParameter[] GetPluginActionParameters();
    }

    public interface IPreferencesReader
    {
        string GetCurrentShortcutsSetFilePath(string preferencesFilePath);
    }

    public interface IShortcutsParser
    {
        Dictionary<ShortcutInfo, KeyboardShortcut> ParseShortcuts(string preset);
    }

    public interface IShortcutsFileReader
    {
        /// <summary>
        /// Reads a shortcut set from a file on disk. The next member reads the copy bundled in the
        /// assembly, which the tests show being listed when no usable saved set exists.
        /// </summary>
        Dictionary<ShortcutInfo, KeyboardShortcut> ReadShortcutsFile(string filePath);

        Dictionary<ShortcutInfo, KeyboardShortcut> ReadShortcutsFileFromResources();
    }

    public interface IShortcutNamesParser
    {
        Dictionary<string, CommandInfo> ParseShortcutNames(string namesFile);
    }

    public interface IShortcutNamesReader
    {
        Dictionary<string, CommandInfo> ReadShortcutNames();
    }

    public interface IShortcutActionParameterBuilder
    {
        PluginActionParameter GetActionParameter(ShortcutInfo shortcutInfo);
    }

    public interface IShortcutsManager
    {
        /// <summary>
        /// The tests call Load once before GetPluginActionParameters or GetKeyboardShortcut, so
        /// both answer from the set chosen here.
        /// </summary>
        void Load();

        PluginActionParameter[] GetPluginActionParameters();

        /// <summary>
        /// Looks up by the parameter's Name, not its display name. In ShortcutsManager, a name with
        /// no shortcut gives null.
        /// </summary>
        KeyboardShortcut GetKeyboardShortcut(string actionName);
    }

    public interface IScriptsSender
    {
        /// <summary>
        /// Returns the answer text, which callers split into records with SplitParameters. The next
        /// member sends a script and returns nothing.
        /// </summary>
        string SendCepRequestScript(string script);

        void SendCepActionScriptAsync(string script);
    }

    public interface IScriptsReader
    {
        ScriptsCollection ReadScriptsFromAssembly();

        ScriptsCollection ReadIllustratorsDefaultScripts();
    }

    public interface IScriptsActionParametersManager
    {
        /// <summary>
        /// Takes the script text to send and turns each record of its answer into a parameter. An
        /// error or empty answer gives an empty list, as ScriptsTests shows.
        /// </summary>
        PluginActionParameter[] GetBrushActionParameters(string getBrushesScript);

        PluginActionParameter[] GetStyleActionParameters(string getStylesScript);
    }

    public interface IScriptsManager
    {
        PluginActionParameter[] GetBrushActionParameters();

        PluginActionParameter[] GetStyleActionParameters();

        PluginActionParameter[] GetIllustratorsDefaultScriptsActionParameters();

        Script GetScript(string scriptName);
    }
}
