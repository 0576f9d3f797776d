/*
 * Small helpers shared by the plug-in. They turn camelCase text into lower-case words, capitalise
 * a first character, break a script's newline-separated answer into trimmed, non-empty records,
 * and read an embedded text resource whole.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text.RegularExpressions;

    public static class StringExtensions
    {
        /// <summary>
        /// Splits camelCase into lower-case words: "selectionTool" gives "selection tool".
        /// </summary>
        public static string SplitWords(this string text) =>
            Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])", " ").ToLowerInvariant();

        /// <summary>
        /// Null or empty text comes back unchanged. Otherwise only the first character changes, so
        /// "hello world" gives "Hello world".
        /// </summary>
        public static string FirstCharToUpper(this string text) =>
            string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);

        /// <summary>
        /// Splits a script's answer into its records, one a line.
        /// </summary>
        public static string[] SplitParameters(this string scriptResult) =>
            scriptResult.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    public static class AssemblyExtensions
    {
        /// <summary>
        /// The resource name must match a manifest name exactly. A missing resource throws
        /// FileNotFoundException instead of giving null. The stream and reader are both disposed
        /// when the method returns.
        /// </summary>
        public static string ReadTextFile(this Assembly assembly, string resourceName)
        {
            using var stream = assembly.GetManifestResourceStream(resourceName)
                ?? throw new FileNotFoundException("Missing resource: " + resourceName);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
