/*
 * Adapts parameterless callbacks to a StationTypedSignal<bool> by wrapping each in a lambda that
 * ignores the value. The wrapper cache gives a callback the same wrapper every time, so removing
 * or checking it hands the typed signal the delegate it stored. Debug records note the caller's
 * class and line when the signal is built and on each add.
 */
using System.Collections.Generic;

/// <summary>
/// The untyped twin of StationTypedSignal: listeners take no value. Each callback is wrapped once, so
/// adding, finding and removing it goes through the typed signal's list. The debug data records where the
/// signal was made and where each callback was added.
/// </summary>
public class StationSignal
{
    public delegate void SignalCallback();

    StationTypedSignal<bool> typedSignal = new StationTypedSignal<bool>();
    /// <summary>
    /// Delegates are equal when target and method match, so a method group passed again finds its
    /// cached wrapper; entries stay after RemoveCallback.
    /// </summary>
    Dictionary<SignalCallback, StationTypedSignal<bool>.SignalTypedCallback> wrappedCallbacks = new Dictionary<SignalCallback, StationTypedSignal<bool>.SignalTypedCallback>();

    public StationSignalDebugData debugData;

    public StationSignal()
    {
        string className;
        int classLine;
        DebugUtils.GetParentClassAndLine(out className, out classLine);
        debugData = new StationSignalDebugData(this, className, classLine);
    }

    void AddCallbackDebugData(SignalCallback callback)
    {
        string className;
        int classLine;
        DebugUtils.GetParentClassAndLine(out className, out classLine);
        debugData.callbackDebug.Add(new StationSignalCallbackDebugData(this, callback, className, classLine));
    }

    StationTypedSignal<bool>.SignalTypedCallback Wrap(SignalCallback callback)
    {
        if (!wrappedCallbacks.TryGetValue(callback, out StationTypedSignal<bool>.SignalTypedCallback wrapped))
        {
            // The bool the typed signal passes is dropped.
            wrapped = value => callback();
            wrappedCallbacks[callback] = wrapped;
        }
        return wrapped;
    }

    public void AddSingleCallback(SignalCallback callback)
    {
        AddCallbackDebugData(callback);
        typedSignal.AddSingleCallback(Wrap(callback));
    }

    public void AddCountedCallback(SignalCallback callback, int count)
    {
        AddCallbackDebugData(callback);
        typedSignal.AddCountedCallback(Wrap(callback), count);
    }

    public void AddCallback(SignalCallback callback)
    {
        AddCallbackDebugData(callback);
        typedSignal.AddCallback(Wrap(callback));
    }

    public bool HasCallback(SignalCallback callback)
    {
        // Goes through Wrap, so checking a callback never added still caches a wrapper for it.
        return typedSignal.HasCallback(Wrap(callback));
    }

    public void RemoveCallback(SignalCallback callback, bool removeAll = false)
    {
        typedSignal.RemoveCallback(Wrap(callback), removeAll);
        // Every debug record of this callback goes, whether or not removeAll is set.
        debugData.callbackDebug.RemoveAll(data => data.callback.Equals(callback));
    }

    public void RemoveAllCallbacks()
    {
        typedSignal.RemoveAllCallbacks();
        debugData.callbackDebug.Clear();
    }

    public void Dispatch()
    {
        typedSignal.Dispatch();
    }
}
