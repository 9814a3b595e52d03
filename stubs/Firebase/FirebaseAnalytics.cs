// Stand-in for Firebase Analytics (Firebase.Analytics): events and user properties are written to
// the console and kept in Logged for the run, so that a test can read what the game reported.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }

        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }

        public override string ToString() { return name + "=" + value; }
    }

    public sealed class FirebaseAnalytics
    {
        /// <summary>What was logged this run, in order: "event NAME p=v, ..." or "user property KEY=VALUE".</summary>
        public static readonly List<string> Logged = new List<string>();

        static void Keep(string line)
        {
            Logged.Add(line);
            Debug.Log("Firebase Analytics: " + line);
        }

        public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Keep(("event " + name + " " + string.Join(", ", (object[])parameters)).TrimEnd());
        }

        public static void SetUserProperty(string name, string property)
        {
            Keep("user property " + name + "=" + property);
        }
    }
}
