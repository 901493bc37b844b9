// Stand-in for Mono.Android's Android.Util.Log: the device log, written to the debug output.
using System.Diagnostics;

namespace Android.Util
{
    public static class Log
    {
        public static int Info(string tag, string msg)
        {
            var line = $"I/{tag}: {msg}";
            Debug.WriteLine(line);
            return line.Length;
        }
    }
}
