/*
 * Two value types hold debug records. One describes a signal by the class name and line where it
 * was declared. It keeps a list of per-callback records, each holding the callback, its signal and
 * its own class name and line.
 */
using System.Collections.Generic;

public struct StationSignalCallbackDebugData
{
    public object signal;
    public object callback;

    public string className;
    public int classLine;

    public StationSignalCallbackDebugData(StationSignal signal, object callback, string className, int classLine)
    {
        this.signal = signal;
        this.callback = callback;

        this.className = className;
        this.classLine = classLine;
    }
}

public struct StationSignalDebugData
{
    public object signal;
    public string className;
    public int classLine;
    public List<StationSignalCallbackDebugData> callbackDebug;

    public StationSignalDebugData(object signal, string className, int classLine)
    {
        this.signal = signal;
        this.className = className;
        this.classLine = classLine;
        // Only this constructor creates the list; a default struct leaves it null.
        callbackDebug = new List<StationSignalCallbackDebugData>();
    }
}
