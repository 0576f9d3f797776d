namespace Zalbevan.IllustratorPlugin.Tests
{
    using System.IO;
    using System.Linq;
    using Illustrator;
    using Xunit;

    public class ScriptsTests
    {
        /// <summary>
        /// Two brushes, three styles in two groups, one view at zoom 1 centred on 0, 0, and one
        /// selected Rectangle with black fill and stroke. PluginTests runs on this document too.
        /// </summary>
        public const string Document = """
            { "brushes": [{ "name": "Charcoal" }, { "name": "Arrow" }],
              "graphicStyles": [{ "name": "Shadow", "group": "typeEffects" }, { "name": "Rounded", "group": "customStyles" }, { "name": "Bold", "group": "typeEffects" }],
              "views": [{ "zoom": 1, "centerPoint": [0, 0] }],
              "selection": [{ "name": "Rectangle", "fillColor": { "red": 0, "green": 0, "blue": 0 }, "strokeColor": { "red": 0, "green": 0, "blue": 0 } }] }
            """;

        private static ScriptsManager Manager(IFileSystemManager fileSystem) =>
            new ScriptsManager(new ScriptsReader(fileSystem), new ScriptsActionParametersManager(new ScriptsSender(ScriptPanelClient.SendScript)));

        /// <summary>
        /// Formats each parameter as GroupName|DisplayName|Name so one string compares all three.
        /// </summary>
        private static string[] Listed(PluginActionParameter[] parameters) =>
            parameters.Select(p => $"{p.GroupName}|{p.DisplayName}|{p.Name}").ToArray();

        /// <summary>
        /// Starts the Illustrator stand-in on the document; its printed effects go to output.
        /// </summary>
        public static ScriptPanel StartIllustrator(string document, TextWriter output)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, document);
            return new ScriptPanel(ScriptPanelClient.Address, path, output);
        }

        [Fact]
        public void ListsTheDocumentsBrushesAndStylesInTheirGroups()
        {
            using var folders = new TestFolders();
            using var illustrator = StartIllustrator(Document, TextWriter.Null);
            var manager = Manager(folders.FileSystem);

            // Brushes are sorted by display name, so Arrow comes before Charcoal although the
            // document lists Charcoal first. Display names start with a space, and Name is the
            // text the ApplyBrush script later receives.
            Assert.Equal(new[] { "Brushes| Arrow|Apply Brush Arrow", "Brushes| Charcoal|Apply Brush Charcoal" }, Listed(manager.GetBrushActionParameters()));
            // Groups are shown as "Custom" and "Type" and sorted that way. The style's document
            // group is kept in Name before a "|", for example "typeEffects|Apply Style Bold".
            Assert.Equal(
                new[] { "Custom| Rounded|customStyles|Apply Style Rounded", "Type| Bold|typeEffects|Apply Style Bold", "Type| Shadow|typeEffects|Apply Style Shadow" },
                Listed(manager.GetStyleActionParameters()));
        }

        [Fact]
        public void AnErrorOrAnEmptyAnswerGivesAnEmptyList()
        {
            using var folders = new TestFolders();
            var manager = Manager(folders.FileSystem);
            Assert.StartsWith("ERROR", ScriptPanelClient.SendScript("1"));
            Assert.Empty(manager.GetBrushActionParameters());

            // A document with empty lists answers with no records, which also gives empty lists.
            using var illustrator = StartIllustrator("""{ "brushes": [], "graphicStyles": [], "views": [], "selection": [] }""", TextWriter.Null);
            Assert.Empty(manager.GetBrushActionParameters());
            Assert.Empty(manager.GetStyleActionParameters());
        }

        [Fact]
        public void TheDefaultScriptsFolderGivesOneActionAScriptUnderItsLocalizedName()
        {
            using var folders = new TestFolders();
            // notes.txt is not a .js file, so it must give no action.
            foreach (var name in new[] { "HelloWorld.js", "Illustrator steroids.js", "exportLayers.js", "notes.txt" })
            {
                TestFolders.Write(Path.Combine(folders.FileSystem.DefaultScriptsFolder, name), "alert(1);");
            }

            var manager = Manager(folders.FileSystem);

            // Order is not checked, hence the OrderBy. File names become display names:
            // "HelloWorld" gives "Hello World", "exportLayers" gives "export layers", and
            // "Illustrator steroids" gives "Illustrator Steroids". Each Name is the file name
            // without .js.
            Assert.Equal(
                new[] { "Scripts|export layers|exportLayers", "Scripts|Hello World|HelloWorld", "Scripts|Illustrator Steroids|Illustrator steroids" },
                Listed(manager.GetIllustratorsDefaultScriptsActionParameters()).OrderBy(p => p));
            // The embedded scripts are found by name even when default scripts are present.
            Assert.NotNull(manager.GetScript("GetBrushesScript"));
        }

        [Fact]
        public void AMissingScriptsFolderLeavesOnlyTheEmbeddedScripts()
        {
            using var folders = new TestFolders();

            var manager = Manager(folders.FileSystem);

            Assert.Empty(manager.GetIllustratorsDefaultScriptsActionParameters());
            Assert.NotNull(manager.GetScript("ApplyBrush"));
            // With no default scripts folder, a name from that folder gives null instead of
            // throwing.
            Assert.Null(manager.GetScript("HelloWorld"));
        }

        [Fact]
        public void TheApplyScriptsSentThroughScriptsSenderChangeTheDocument()
        {
            using var folders = new TestFolders();
            var output = new StringWriter();
            using var illustrator = StartIllustrator(Document, output);
            var manager = Manager(folders.FileSystem);
            var sender = new ScriptsSender(ScriptPanelClient.SendScript);
            var applyBrush = manager.GetScript("ApplyBrush");
            applyBrush.Parameter = "Apply Brush Charcoal";
            var applyStyle = manager.GetScript("ApplyStyle");
            applyStyle.Parameter = "typeEffects|Apply Style Bold";

            // Request scripts wait for Illustrator's answer, so both effects are already in
            // output, in order and each ending in a newline.
            sender.SendCepRequestScript(applyBrush);
            sender.SendCepRequestScript(applyStyle);

            Assert.Equal("brush Charcoal applied to Rectangle\ngraphic style Bold applied to Rectangle\n", output.ToString());
        }
    }
}
