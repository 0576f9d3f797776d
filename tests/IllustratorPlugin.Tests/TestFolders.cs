using Xunit;

// The plug-in reads its folders from process-wide environment variables, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalbevan.IllustratorPlugin.Tests
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// A temporary APPDATA and ProgramFiles, set for the plug-in's FileSystemManager.
    /// </summary>
    public sealed class TestFolders : IDisposable
    {
        private readonly string root = Directory.CreateTempSubdirectory().FullName;

        public TestFolders()
        {
            Environment.SetEnvironmentVariable("APPDATA", Path.Combine(this.root, "AppData"));
            // A backslash, as in the plug-in's own system's paths, which a script must receive unchanged.
            Environment.SetEnvironmentVariable("ProgramFiles", Path.Combine(this.root, "Program\\Files"));
        }

        public FileSystemManager FileSystem { get; } = new FileSystemManager();

        public static string ShortcutClass(string name, params (string Name, string Keys)[] commands) =>
            $"Class {{\n\tname: {name}\n\tMenuText: {name}\n\tCommandKeys: {name}-1\n\tCommandKeys: {name}-2\n"
            + string.Concat(commands.Select(c => $"\t{{ name: {c.Name}\n\t\tMenuText: {c.Name}\n\t\tdefaultKeys: {c.Keys} }}\n"))
            + "}\n";

        public static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose() => Directory.Delete(this.root, true);
    }
}
