/*
 * Declares native Flurry analytics functions for init, version, plain, parameterised and timed
 * events. They resolve against code linked into the player binary through the __Internal library
 * name, so calling them where those symbols are absent fails at runtime.
 */
using System.Runtime.InteropServices;

public class FlurryBridge
{
    [DllImport("__Internal")]
    public static extern void _InitFlurry();
    [DllImport("__Internal")]
    public static extern void _SetVersion(int version);
    [DllImport("__Internal")]
    public static extern void _LogEvent(string eventname);
    [DllImport("__Internal")]
    public static extern void _LogEventWithParams(string eventname, string keys, string values);
    [DllImport("__Internal")]
    public static extern void _LogEventTimed(string eventname);
    [DllImport("__Internal")]
    public static extern void _EndTimeEvent(string eventname);
}
