// Stand-in for Firebase Analytics: each event is written to standard output with its parameter.
using System;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, Parameter parameter)
        {
            Console.WriteLine("analytics: " + name + " " + parameter.name + "=" + parameter.value);
        }
    }
}
