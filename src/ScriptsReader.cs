/*
 * Reads scripts into ScriptsCollection objects from two sources. Embedded .jsx resources under a
 * fixed prefix keep their text as the body. The *.js files in the default scripts folder from
 * IFileSystemManager keep their file path as the body. In both cases the name comes from
 * GetScriptName.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class ScriptsReader : IScriptsReader
    {
        private const string DefaultScriptsFolderNotFound = "Default scripts folder not exist";
        private const string ResourceNamePrefix = "Zalbevan.IllustratorPlugin.Resources.Scripts.";
        private const string JsxExtension = ".jsx";
        private const char PathSeparator = '.';
        private static readonly Assembly Assembly = Assembly.GetExecutingAssembly();
        private readonly string scriptsLocation;

        public ScriptsReader(
            IFileSystemManager fileSystemManager
        ) {
            // The folder path is read once, at construction.
            this.scriptsLocation = fileSystemManager.DefaultScriptsFolder;
        }

        private static string GetScriptContent(string resourceName)
        {
            using (var resourceReader = Assembly.GetManifestResourceStream(resourceName))
            {
                switch (resourceReader)
                {
                    // An unreadable resource is logged and gives a null body, which still becomes
                    // a Script.
                    case var rr when rr == null:
                        Tracer.Warning("Cannot read resource:" + resourceName + PathSeparator);
                        return null;
                    default:
                        using (var sr = new StreamReader(resourceReader))
                        {
                            var scriptBody = sr.ReadToEnd();
                            sr.Dispose();
                            return scriptBody;
                        }
                }
            }
        }

        /// <summary>
        /// Keeps the text before the last dot, e.g. "Foo.Bar.jsx" gives "Foo.Bar" once the prefix
        /// is gone.
        /// </summary>
        private static string GetScriptName(string scriptName)
        {
            // Replace removes the prefix wherever it occurs. Folder file names carry no prefix, so
            // only the extension is cut: "HelloWorld.js" becomes "HelloWorld", and a name with no
            // dot comes back whole.
            scriptName = scriptName.Replace(ResourceNamePrefix, string.Empty);
            var startIndex = scriptName.LastIndexOf('.');

            return startIndex >= 0
                ? scriptName.Substring(0, startIndex)
                : scriptName;
        }

        public ScriptsCollection ReadScriptsFromAssembly()
        {
            // The query is lazy, so each resource is opened only when the foreach below enumerates
            // it.
            var scriptValues = Assembly.GetManifestResourceNames()
                .Where(manifestName => manifestName.StartsWith(ResourceNamePrefix) && manifestName.EndsWith(JsxExtension))
                .Select(resourceName =>
                {
                    var scriptName = GetScriptName(resourceName);
                    var scriptBody = GetScriptContent(resourceName);
                    return new Script(scriptName, scriptBody);
                });

            var result = new ScriptsCollection();
            foreach (var script in scriptValues)
            {
                result.Add(script);
            }

            return result;
        }

        public ScriptsCollection ReadIllustratorsDefaultScripts()
        {
            switch (this.scriptsLocation)
            {
                // Directory.Exists is also false for a null or empty path, so a missing setting
                // also logs and returns null.
                case var sl when !Directory.Exists(sl):
                    Tracer.Error(DefaultScriptsFolderNotFound);
                    return null;
                default:
                    {
                        // Only *.js files are listed; the stored body is the listed file's path,
                        // not its content.
                        var scriptPaths = Directory.GetFiles(this.scriptsLocation, "*.js");
                        // GetFiles without a SearchOption lists only the top level of the folder,
                        // not subfolders.
                        var result = new ScriptsCollection();

                        for (int i = 0; i < scriptPaths.Length; i += 1)
                        {
                            var scriptName = GetScriptName(Path.GetFileName(scriptPaths[i]));
                            var scriptBody = scriptPaths[i];

                            result.Add(new Script(scriptName, scriptBody));
                        }

                        return result;
                    }
            }
        }
    }
}
