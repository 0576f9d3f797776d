/*
 * Turns the output of scripts run in the host into sorted PluginActionParameter arrays for styles
 * and brushes. GetScriptResult sends the script through IScriptsSender. It treats empty output, or
 * output starting with "ERROR", as no result; other output is split with SplitParameters. Both
 * public methods return an empty array when there is no result.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Linq;

    public class ScriptsActionParametersManager : IScriptsActionParametersManager
    {
        private const string ApplyBrushPrefix = "Apply Brush";
        private const string ApplyStylePrefix = "Apply Style";
        private const char SplitSeparator = '|';
        private readonly IScriptsSender scriptsSender;

        public ScriptsActionParametersManager(
            IScriptsSender scriptsSender)
        {
            this.scriptsSender = scriptsSender;
        }

        public PluginActionParameter[] GetStyleActionParameters(string getStylesScript)
        {
            if (this.GetScriptResult(getStylesScript) is var styleNames && styleNames is not null)
            {
                // Each style entry needs at least two '|'-separated fields. The whole entry
                // becomes Name, field 1 gives the shown text, and field 0 gives the group. The
                // display name drops "Apply Style" and "Customs/" and turns "Adobes/" into
                // "Adobe's ". For example, "Adobes/Bold" shows as "Adobe's Bold". The group is the
                // first word of the split field 0, with its first letter raised. Sorting uses
                // group and display name concatenated.
                return styleNames
                    .Select(s => new
                    {
                        scriptResult = s,
                        scriptResultSplit = s.Split(SplitSeparator),
                    })
                    .Select(
                        s => new
                        {
                            splitData = s,
                            displayName = s.scriptResultSplit[1].Replace(ApplyStylePrefix, string.Empty).Replace("Customs/", string.Empty).Replace("Adobes/", "Adobe's "),
                        })
                    .Select(
                        s => new
                        {
                            s.splitData,
                            s.displayName,
                            groupName = s.splitData.scriptResultSplit[0].SplitWords().Split(' ')[0].FirstCharToUpper(),
                        })
                    .Select(
                        s => new PluginActionParameter(
                            name: s.splitData.scriptResult,
                            displayName: s.displayName,
                            s.groupName))
                    .OrderBy(a => a.GroupName + a.DisplayName)
                    .ToArray();
            }

            return new PluginActionParameter[0];
        }

        public PluginActionParameter[] GetBrushActionParameters(string getBrushesScript)
        {
            if (this.GetScriptResult(getBrushesScript) is var brushNames && brushNames is not null)
            {
                // Brush entries are not split. The full text is the Name and every group is
                // "Brushes", so the order is by display name alone.
                return brushNames
                    .Select(s => new PluginActionParameter(
                        name: s,
                        displayName: s.Replace(ApplyBrushPrefix, string.Empty).Replace("Customs/", string.Empty).Replace("Adobes/", "Adobe's "),
                        groupName: "Brushes"))
                    .OrderBy(a => a.GroupName + a.DisplayName)
                    .ToArray();
            }

            return new PluginActionParameter[0];
        }

        private string[] GetScriptResult(string script)
        {
            var scriptResult = this.scriptsSender.SendCepRequestScript(script);

            // The empty check runs first, so StartsWith is never called on null. The "ERROR" test
            // is case-sensitive.
            return scriptResult switch
            {
                var sr when string.IsNullOrEmpty(sr) => null,
                var sr when sr.StartsWith("ERROR") => null,
                _ => scriptResult.SplitParameters(),
            };
        }
    }
}
