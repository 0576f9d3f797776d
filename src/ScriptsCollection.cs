/*
 * Holds script texts whose optional parameter is substituted into the body when the body is read,
 * and a list-backed collection of these scripts. The collection refuses a script equal to one it
 * already holds and finds scripts by name. Adding two collections builds a new one by passing
 * every script through the same checked Add.
 */
namespace Zalbevan.IllustratorPlugin
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class Script : IEquatable<Script>
    {
        private const string ParameterReplacePlaceholder = "%parameter%";

        private readonly string scriptBody;

        private readonly string name;

        private string parameter;

        public Script(string name, string scriptBody)
        {
            this.name = name;
            this.scriptBody = scriptBody;
        }

        public string Name
        {
            get => this.name;
        }

        /// <summary>
        /// Every placeholder is replaced when Parameter is set. For example, the body
        /// "zoom(%parameter%)" with Parameter "2" reads as "zoom(2)". A null Parameter returns the
        /// stored body unchanged.
        /// </summary>
        public string ScriptBody
        {
            get => (this.Parameter is null)
                ? this.scriptBody
                : this.scriptBody.Replace(ParameterReplacePlaceholder, this.Parameter);
        }

        public string Parameter
        {
            get => this.parameter;
            set => this.parameter = value;
        }

        public static implicit operator string(Script script) => script.ScriptBody;

        /// <summary>
        /// The comparison uses the substituted body, so setting Parameter can change whether two
        /// scripts are equal.
        /// </summary>
        public bool Equals(Script other) => (other is not null)
            && (this.Name == other.Name)
            && (this.ScriptBody == other.ScriptBody);
    }

    public class ScriptsCollection : IEnumerable<Script>
    {
        private readonly List<Script> scripts = new List<Script>();

        private const string ScriptAlreadyExistsException = "Script with this name already exists in collection: ";

        public void Add(Script script)
        {
            // Contains uses Script.Equals, so a script with the same name but a different body is
            // still added.
            if (this.scripts.Contains(script))
            {
                throw new Exception(ScriptAlreadyExistsException + script.Name);
            }

            this.scripts.Add(script);
        }

        /// <summary>
        /// Returns the first script with that name, or null when none matches.
        /// </summary>
        public Script this[string name] => this.scripts.FirstOrDefault(script => script.Name == name);

        public IEnumerator<Script> GetEnumerator() => this.scripts.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.scripts.GetEnumerator();

        /// <summary>
        /// Add throws if the right collection holds a script equal to one from the left; neither
        /// operand is changed.
        /// </summary>
        public static ScriptsCollection operator +(ScriptsCollection scriptsLeft, ScriptsCollection scriptsRight)
        {
            ScriptsCollection newScriptsCollection = new();

            foreach (var script in scriptsLeft)
            {
                newScriptsCollection.Add(script);
            }

            foreach (var script in scriptsRight)
            {
                newScriptsCollection.Add(script);
            }

            return newScriptsCollection;
        }
    }
}
