/*
 * A generic signal that keeps callbacks in a linked list and calls them in insertion order when
 * Dispatch passes a value of type T. Each callback is wrapped in a handle that holds a remaining
 * dispatch count: -1 means unlimited, and any other count goes down after each call until the
 * handle is removed. Both removal and dispatch walk the nodes by hand, saving the next node first,
 * so the current node can be unlinked without ending the walk.
 */
using System.Collections.Generic;

public class StationTypedSignal<T>
{
    public delegate void SignalTypedCallback(T value);
    public LinkedList<StationTypedSignalHandle> callbackList;

    public StationTypedSignal()
    {
        callbackList = new LinkedList<StationTypedSignalHandle>();
    }

    public void AddSingleCallback(SignalTypedCallback callback)
    {
        // A count of 1 drops the handle after the first dispatch that reaches it.
        callbackList.AddLast(new StationTypedSignalHandle(callback, 1));
    }

    // adds signal with a limited lifetime; no signal if count is less than 1
    public void AddCountedCallback(SignalTypedCallback callback, int count)
    {
        if (count > 0)
        {
            callbackList.AddLast(new StationTypedSignalHandle(callback, count));
        }
    }

    public void AddCallback(SignalTypedCallback callback)
    {
        callbackList.AddLast(new StationTypedSignalHandle(callback));
    }

    public bool HasCallback(SignalTypedCallback callback)
    {
        foreach(var handle in callbackList)
        {
            // Delegate equality compares the target object and the method, so an equal delegate
            // made elsewhere still matches.
            if(handle.callback == callback)
            {
                return true;
            }
        }

        return false;
    }

    public void RemoveCallback(SignalTypedCallback callback, bool removeAll = false)
    {
        LinkedListNode<StationTypedSignalHandle> currentListingNode = callbackList.First;
        LinkedListNode<StationTypedSignalHandle> nextListingNode = null;

        while (currentListingNode != null)
        {
            // Saved before any removal, because a removed node's Next is cleared.
            nextListingNode = currentListingNode.Next;

            if(currentListingNode.Value.callback == callback)
            {
                callbackList.Remove(currentListingNode);
                
                // Without removeAll, only the first matching handle in list order is removed.
                if (!removeAll)
                {
                    break;
                }
            }

            currentListingNode = nextListingNode;
        }
    }

    public void RemoveAllCallbacks() 
    {
        callbackList.Clear();
    }

    public void Dispatch()
    {
        // default(T) is null for reference types and zero for numeric types.
        Dispatch(default(T));
    }

    public void Dispatch(T value)
    {
        LinkedListNode<StationTypedSignalHandle> currentListingNode = callbackList.First;
        LinkedListNode<StationTypedSignalHandle> nextListingNode = null;

        while(currentListingNode != null)
        {
            nextListingNode = currentListingNode.Next;
            StationTypedSignalHandle currentHandle = currentListingNode.Value;

            currentHandle.callback(value);

            // For example, a count of 2 drops to 1 on the first dispatch and stays, then drops to
            // 0 on the second and is removed.
            if (currentHandle.dispatchCount != -1)
            {
                currentHandle.dispatchCount--;

                if(currentHandle.dispatchCount <= 0)
                {
                    callbackList.Remove(currentListingNode);
                }
            }

            currentListingNode = nextListingNode;
        }
    }

    public class StationTypedSignalHandle
    {
        public SignalTypedCallback callback;
        public int dispatchCount;

        public StationTypedSignalHandle(SignalTypedCallback callback, int count = -1)
        {
            this.callback = callback;
            this.dispatchCount = count;
        }
    }
}
