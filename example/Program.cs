// The device host's part, played on the command line: starts the Illustrator stand-in on the sample
// document, loads the plug-in through the host-API stand-in, prints every action, then runs the device
// events read from standard input, one a line:
//   run ACTION PARAMETER | touch TOOL DX DY | turn TOOL CLICKS [fn] | start TOOL
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Illustrator;
using Zalbevan;
using Zalbevan.Devices.Zalbevan2Devices;
using Zalbevan.IllustratorPlugin;

var sample = Path.GetFullPath(args.Length > 0 ? args[0] : "example/sample");
Environment.SetEnvironmentVariable("APPDATA", Path.Combine(sample, "AppData"));
Environment.SetEnvironmentVariable("ProgramFiles", Path.Combine(sample, "ProgramFiles"));
using var illustrator = new ScriptPanel(ScriptPanelClient.Address, Path.Combine(sample, "document.json"), Console.Out);
var host = new PluginHost(typeof(ScriptPanelClient).Assembly);

foreach (var action in host.Plugin.Actions)
{
    foreach (var parameter in action.GetParameters())
    {
        Console.WriteLine($"{action.Name}: {parameter.GroupName} | {parameter.DisplayName} | {parameter.Name}");
    }
}

for (string line; (line = Console.ReadLine()) != null; WaitForScripts())
{
    var words = line.Split(' ', 3);
    var tool = host.WheelTools.FirstOrDefault(t => t.TemplateDisplayName == "~" + words.ElementAtOrDefault(1));
    switch (words[0])
    {
        case "run":
            host.Plugin.ExecuteAction(words[1], words.ElementAtOrDefault(2), 0);
            break;
        case "touch":
            var delta = words[2].Split(' ').Select(int.Parse).ToArray();
            tool.Touch(new DeviceTouchEvent(DeviceTouchEventType.BeginSwipe, 0, 0));
            tool.Touch(new DeviceTouchEvent(DeviceTouchEventType.UpdateSwipe, delta[0], delta[1]));
            break;
        case "turn":
            var turn = words[2].Split(' ');
            tool.Turn(new DeviceEncoderEvent(int.Parse(turn[0]), turn.ElementAtOrDefault(1) == "fn"));
            break;
        case "start":
            tool.Start();
            break;
    }
}

// The plug-in sends its scripts on the thread pool; wait until the pool has nothing left to run.
static void WaitForScripts()
{
    int busy;
    do
    {
        Thread.Sleep(20);
        ThreadPool.GetMaxThreads(out var max, out _);
        ThreadPool.GetAvailableThreads(out var available, out _);
        busy = max - available;
    }
    while (busy > 0 || ThreadPool.PendingWorkItemCount > 0);
}
