// Stand-in for the commercial SmartInspect logging library (Gurock.SmartInspect), which no package
// registry serves. Only the members the plug-in calls; each call writes one line to the console.
using System;
using System.Collections;
using System.Linq;

namespace Gurock.SmartInspect
{
    public enum Level { Debug, Verbose, Message, Error }

    public enum SourceId { Xml }

    public class Session
    {
        public string Name { get; }

        public Session(string Name)
        {
            this.Name = Name;
        }

        public void EnterThread(Level Level, string Title) => Write(Level, "Enter " + Title, null);
        public void LeaveThread(Level Level, string Title) => Write(Level, "Leave " + Title, null);
        public void LogMessage(string Title) => Write(Level.Message, Title, null);
        public void LogVerbose(string Title) => Write(Level.Verbose, Title, null);
        public void LogException(string Title, Exception Exception) => Write(Level.Error, Title, Exception.GetType().Name + ": " + Exception.Message);
        public void LogObject(Level Level, string Title, object Value) => Write(Level, Title, Value);
        public void LogString(Level Level, string Title, string Value) => Write(Level, Title, Value);
        public void LogArray(Level Level, string Title, IEnumerable Value) => Write(Level, Title, Value);
        public void LogCollection(Level Level, string Title, IEnumerable Value) => Write(Level, Title, Value);
        public void LogDictionary(Level Level, string Title, IEnumerable Value) => Write(Level, Title, Value);
        public void LogSource(Level Level, string Title, string Source, SourceId Id) => Write(Level, Title + " (" + Id + ")", Source);

        /// <summary>
        /// Every call is printed to the console whatever its level, while SmartInspect itself
        /// passes entries to its parent's configured protocols and skips those below the set level.
        /// </summary>
        private void Write(Level Level, string Title, object Value)
        {
            string Text = Value is IEnumerable Items && !(Value is string) ? string.Join(", ", Items.Cast<object>()) : Value?.ToString();
            Console.WriteLine("[{0}] {1} {2}{3}", Name, Level, Title, Text == null ? string.Empty : " = " + Text);
        }
    }
}
