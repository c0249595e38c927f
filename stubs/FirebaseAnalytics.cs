// Stand-in for the Firebase Analytics plug-in (Firebase.Analytics). An analytics service is not
// rebuilt: each event and its parameters are written to the console.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            List<string> pairs = new List<string>();
            foreach (Parameter parameter in parameters)
            {
                pairs.Add(parameter.Name + "=" + parameter.Value);
            }
            Console.WriteLine("[firebase] event {0} {{{1}}}", name, string.Join(", ", pairs));
        }
    }
}
