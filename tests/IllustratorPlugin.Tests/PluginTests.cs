namespace Zalbevan.IllustratorPlugin.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Zalbevan.Devices.Zalbevan2Devices;
    using Xunit;

    /// <summary>
    /// The plug-in as the host stand-in loads it, with the Illustrator stand-in on a document.
    /// </summary>
    public sealed class PluginTests : IDisposable
    {
        private readonly TestFolders folders = new TestFolders();
        private readonly Lines output = new Lines();
        private readonly IDisposable illustrator;
        /// <summary>
        /// The original console writer is kept so that Dispose can put it back.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        private readonly PluginHost host;

        public PluginTests()
        {
            TestFolders.Write(Path.Combine(this.folders.FileSystem.DefaultScriptsFolder, "HelloWorld.js"), "app.executeMenuCommand('selectall');");
            this.illustrator = ScriptsTests.StartIllustrator(ScriptsTests.Document, this.output);
            Console.SetOut(this.output);
            this.host = new PluginHost(typeof(ScriptPanelClient).Assembly);
        }

        public void Dispose()
        {
            Console.SetOut(this.console);
            this.illustrator.Dispose();
            this.folders.Dispose();
        }

        [Fact]
        public void LoadingRegistersTheActionsOfEveryKindAndTheWheelTools()
        {
            var actions = this.host.Plugin.Actions;

            Assert.Equal(new[] { "Shortcuts", "MenuCommands", "Brushes", "GraphicStyles", "Scripts", "Sliders" }, actions.Select(a => a.Name));
            // Only the first five actions must list parameters. Sliders is not checked.
            Assert.All(actions.Take(5), a => Assert.NotEmpty(a.GetParameters()));
            // The tools start in display-name order so that their image lines arrive predictably:
            // ~FillColor, then ~PanZoom, then ~StrokeColor.
            foreach (var tool in this.host.WheelTools.OrderBy(t => t.TemplateDisplayName))
            {
                tool.Start();
            }

            // These lines come from BitmapImage.ToString in the stub. The pan-and-zoom image
            // carries no text, while the colour tools' images carry their own names.
            Assert.Equal(
                new[] { "~FillColor image: 105-byte image with text \"~FillColor\"", "~PanZoom image: 105-byte image", "~StrokeColor image: 105-byte image with text \"~StrokeColor\"" },
                new[] { this.output.Next(), this.output.Next(), this.output.Next() });
        }

        [Theory]
        [InlineData("Shortcuts", "new", "keyboard shortcut sent to the application: Control+n")]
        [InlineData("MenuCommands", "group", "menu command executed: group")]
        [InlineData("Brushes", "Apply Brush Charcoal", "brush Charcoal applied to Rectangle")]
        [InlineData("GraphicStyles", "typeEffects|Apply Style Bold", "graphic style Bold applied to Rectangle")]
        [InlineData("Scripts", "HelloWorld", "script file run: {0}/HelloWorld.js", "menu command executed: selectall")]
        public void RunningAListedActionHasIllustratorDoIt(string action, string parameter, params string[] effects)
        {
            // The parameter must be listed before it is run, so each case also proves that the
            // listing works.
            Assert.Contains(this.host.Plugin.Actions.Single(a => a.Name == action).GetParameters(), p => p.Name == parameter);

            this.host.Plugin.ExecuteAction(action, parameter, 0);

            // The {0} is replaced by the default scripts folder. The Scripts case therefore
            // expects "script file run: <folder>/HelloWorld.js" and then the script's own
            // selectall, read in that order.
            Assert.All(effects, effect => Assert.Equal(string.Format(effect, this.folders.FileSystem.DefaultScriptsFolder), this.output.Next()));
        }

        [Fact]
        public void AnUnknownShortcutSendsNothing()
        {
            // If the unknown name had sent anything, the first line read would not be Control+n.
            this.host.Plugin.ExecuteAction("Shortcuts", "noSuchShortcut", 0);
            this.host.Plugin.ExecuteAction("Shortcuts", "new", 0);

            Assert.Equal("keyboard shortcut sent to the application: Control+n", this.output.Next());
        }

        [Theory]
        [InlineData("~PanZoom", "view moved to 0, 0", "view moved to 3, -4", "view zoomed to 1.5625", "view zoomed to 1.640625")]
        [InlineData("~FillColor", "fill colour of Rectangle changed to 0, 0, 0", "fill colour of Rectangle changed to 0, 4, 0", "fill colour of Rectangle changed to 0, 4, 20", "fill colour of Rectangle changed to 0, 4, 21")]
        [InlineData("~StrokeColor", "stroke colour of Rectangle changed to 0, 0, 0", "stroke colour of Rectangle changed to 0, 4, 0", "stroke colour of Rectangle changed to 0, 4, 20", "stroke colour of Rectangle changed to 0, 4, 21")]
        public void WheelToolsSwipeAndTurnTheDial(string tool, string started, string swiped, string turned, string turnedWithFn)
        {
            // Worked values from the expected lines. The swipe by -3, -4 moves the view from 0, 0
            // to 3, -4. Two dial steps zoom from 1 to 1.5625 (1.25 squared). One Fn step zooms
            // 1.5625 to 1.640625 (times 1.05). For colours, the swipe makes green 4, two steps
            // make blue 20, and one Fn step adds 1.
            var wheelTool = this.host.WheelTools.Single(t => t.TemplateDisplayName == tool);

            wheelTool.Touch(new DeviceTouchEvent(DeviceTouchEventType.BeginSwipe, 0, 0));
            Assert.Equal(started, this.output.Next());
            wheelTool.Touch(new DeviceTouchEvent(DeviceTouchEventType.UpdateSwipe, -3, -4));
            Assert.Equal(swiped, this.output.Next());
            wheelTool.Turn(new DeviceEncoderEvent(2, false));
            Assert.Equal(turned, this.output.Next());
            wheelTool.Turn(new DeviceEncoderEvent(1, true));
            Assert.Equal(turnedWithFn, this.output.Next());
        }

        /// <summary>
        /// The lines printed by the stand-ins, taken one at a time as they come.
        /// </summary>
        private sealed class Lines : TextWriter
        {
            /// <summary>
            /// A blocking collection lets Next wait for lines written later or from other threads,
            /// such as effects of scripts sent without waiting.
            /// </summary>
            private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

            public override Encoding Encoding => Encoding.UTF8;

            public override void WriteLine(string value) => this.lines.Add(value);

            /// <summary>
            /// Waits up to 5000 ms and gives null on timeout, so a missing effect fails the
            /// equality check instead of hanging.
            /// </summary>
            public string Next() => this.lines.TryTake(out var line, 5000) ? line : null;
        }
    }
}
