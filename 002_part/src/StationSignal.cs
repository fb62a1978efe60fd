using System.Collections.Generic;

/// <summary>
/// The untyped twin of StationTypedSignal: listeners take no value. Each callback is wrapped once, so
/// adding, finding and removing it goes through the typed signal's list.
/// </summary>
public class StationSignal
{
    public delegate void SignalCallback();

    StationTypedSignal<bool> typedSignal = new StationTypedSignal<bool>();
    Dictionary<SignalCallback, StationTypedSignal<bool>.SignalTypedCallback> wrappedCallbacks = new Dictionary<SignalCallback, StationTypedSignal<bool>.SignalTypedCallback>();

    StationTypedSignal<bool>.SignalTypedCallback Wrap(SignalCallback callback)
    {
        if (!wrappedCallbacks.TryGetValue(callback, out StationTypedSignal<bool>.SignalTypedCallback wrapped))
        {
            wrapped = value => callback();
            wrappedCallbacks[callback] = wrapped;
        }
        return wrapped;
    }

    public void AddSingleCallback(SignalCallback callback)
    {
        typedSignal.AddSingleCallback(Wrap(callback));
    }

    public void AddCountedCallback(SignalCallback callback, int count)
    {
        typedSignal.AddCountedCallback(Wrap(callback), count);
    }

    public void AddCallback(SignalCallback callback)
    {
        typedSignal.AddCallback(Wrap(callback));
    }

    public bool HasCallback(SignalCallback callback)
    {
        return typedSignal.HasCallback(Wrap(callback));
    }

    public void RemoveCallback(SignalCallback callback, bool removeAll = false)
    {
        typedSignal.RemoveCallback(Wrap(callback), removeAll);
    }

    public void RemoveAllCallbacks()
    {
        typedSignal.RemoveAllCallbacks();
    }

    public void Dispatch()
    {
        typedSignal.Dispatch();
    }
}
