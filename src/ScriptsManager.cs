/*
 * Builds a single ScriptsCollection at construction from the scripts embedded in the assembly plus
 * those in the default scripts folder. It also builds action parameters for the folder scripts.
 * Brush and style requests look up "GetBrushesScript" or "GetStylesScript" by name and pass it to
 * IScriptsActionParametersManager. If the folder read gives null, only the embedded scripts are
 * held and the default parameters come back as an empty array.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System.Linq;

    public class ScriptsManager : IScriptsManager
    {
        private const string ScriptsFolderName = "Scripts";
        private readonly ScriptsCollection scriptsCollection;
        private readonly PluginActionParameter[] defaultScriptsActionParameters;
        private readonly IScriptsActionParametersManager scriptsActionParametersManager;

        public PluginActionParameter[] GetBrushActionParameters()
        {
            return this.scriptsActionParametersManager.GetBrushActionParameters(this.GetScript("GetBrushesScript"));
        }

        public PluginActionParameter[] GetStyleActionParameters()
        {
            return this.scriptsActionParametersManager.GetStyleActionParameters(this.GetScript("GetStylesScript"));
        }

        public PluginActionParameter[] GetIllustratorsDefaultScriptsActionParameters()
        {
            // The field stays null when the folder read returned null.
            return this.defaultScriptsActionParameters ?? new PluginActionParameter[0];
        }

        public Script GetScript(string scriptName)
        {
            return this.scriptsCollection[scriptName];
        }

        public ScriptsManager(IScriptsReader scriptsReader, IScriptsActionParametersManager scriptsActionParametersManager)
        {
            this.scriptsActionParametersManager = scriptsActionParametersManager;

            // Both reads happen once, here, so later calls never touch resources or the folder
            // again.
            var embeddedScripts = scriptsReader.ReadScriptsFromAssembly();
            var scriptsFromFolder = scriptsReader.ReadIllustratorsDefaultScripts();

            if (scriptsFromFolder is not null)
            {
                // Each folder script gets its own name as Name, its split words as display name,
                // and Scripts.DisplayName as group. Because the group is the same for all of them,
                // the sort is effectively by display name.
                this.defaultScriptsActionParameters = scriptsFromFolder
                    .Select(script => new
                    {
                        script,
                        name = script.Name.SplitWords(),
                    })
                    .Select(a => new
                    {
                        a.script,
                        a.name,
                        groupName = Scripts.DisplayName,
                    })
                    .Select(
                        a => new PluginActionParameter(
                            a.script.Name,
                            a.name,
                            a.groupName))
                    .OrderBy(a => a.GroupName + a.DisplayName)
                    .ToArray();

                // Overrides are applied after sorting, so renamed entries keep the position given
                // by their split-word names.
                this.SetDefaultScriptsNamesAndGroupsFromSettings(this.defaultScriptsActionParameters);
                this.scriptsCollection = embeddedScripts + scriptsFromFolder;
            }
            else
            {
                this.scriptsCollection = embeddedScripts;
            }
        }

        private void SetDefaultScriptsNamesAndGroupsFromSettings(PluginActionParameter[] defaultScriptsActionParameters)
        {
            // Fixed table that maps known folder script names to their group and localized display
            // name.
            var settingsDictionary = new System.Collections.Generic.Dictionary<string, (string groupName, string displayName)>
            {
                { "GetPhotoshopVersionVariables", (Scripts.DisplayName, Scripts.DisplayNameGetPhotoshopVersionVariables) },
                { "HelloWorld", (Scripts.DisplayName, Scripts.DisplayNameHelloWorld) },
                { "Illustrator steroids", (Scripts.DisplayName, Scripts.DisplayNameIllustratorSteroids) },
                { "TestPlugin", (Scripts.DisplayName, Scripts.DisplayNameTestPlugin) },
            };

            foreach (var (name, (groupName, displayName)) in settingsDictionary)
            {
                // Only the first parameter with a matching name is changed, because of the break.
                // The change is made on the shared objects, so it shows in the array that was
                // passed in.
                foreach (var action in defaultScriptsActionParameters.Where(a => a.Name == name).ToList())
                {
                    action.GroupName = groupName;
                    action.DisplayName = displayName;
                    break;
                }
            }
        }
    }
}
