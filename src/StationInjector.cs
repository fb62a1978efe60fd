/*
 * Keeps objects in a map by the type given when set and a map by string key, plus one-shot
 * requests waiting under a type or key and live callbacks by type. SetObject stores first, then
 * answers the waiting requests for that exact type or key; only the typed overload also calls
 * every live callback. Lookup by type tries the typed map, then any keyed object of that type.
 * Removal only drops entries, optionally destroying engine objects, and calls no callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Service locator: objects are set by type or by key and injected where they are needed. A delegated
/// request is answered once, when its object is set; a live delegate is answered on every set.
/// </summary>
public class StationInjector
{
    public static StationInjector the = new StationInjector();

    /// <summary>
    /// Indexed by the T at the call site, so SetObject&lt;Base&gt;(derived) is found by Base only;
    /// setting the same T again replaces it.
    /// </summary>
    Dictionary<Type, object> typedObjects = new Dictionary<Type, object>();
    Dictionary<string, object> keyedObjects = new Dictionary<string, object>();
    /// <summary>
    /// Keys are a Type or a string, so typed and keyed requests never share a list.
    /// </summary>
    Dictionary<object, List<Action<object>>> delegatedInjections = new Dictionary<object, List<Action<object>>>();
    Dictionary<Type, List<Action<object>>> liveDelegations = new Dictionary<Type, List<Action<object>>>();

    public void SetObject<T>(T instance)
    {
        typedObjects[typeof(T)] = instance;
        AnswerDelegations(typeof(T), instance);

        if (liveDelegations.TryGetValue(typeof(T), out List<Action<object>> liveCallbacks))
        {
            // Copied because a callback that adds a live delegation for this type would otherwise
            // change the list mid-loop.
            foreach (Action<object> callback in liveCallbacks.ToList())
            {
                callback(instance);
            }
        }
    }

    public void SetObject(string key, object instance)
    {
        keyedObjects[key] = instance;
        // Answers only requests made with this key; typed requests and live callbacks are not
        // called, even when the object is of their type.
        AnswerDelegations(key, instance);
    }

    // Keyed objects also answer a request by type, so an asset set under a key is found by its type too.
    public T InjectInstance<T>()
    {
        TryInjectInstance(out T instance);
        return instance;
    }

    public T InjectInstance<T>(string key)
    {
        return keyedObjects.TryGetValue(key, out object instance) ? (T)instance : default(T);
    }

    public bool TryInjectInstance<T>(out T instance)
    {
        if (typedObjects.TryGetValue(typeof(T), out object typed))
        {
            instance = (T)typed;
            return true;
        }

        foreach (object keyed in keyedObjects.Values)
        {
            if (keyed is T found)
            {
                instance = found;
                return true;
            }
        }

        instance = default(T);
        return false;
    }

    public bool HasInstance<T>()
    {
        // Checks the typed map only, so this can be false while InjectInstance<T> still finds a
        // keyed object.
        return typedObjects.ContainsKey(typeof(T));
    }

    public void TryOrDelegateInjection<T>(Action<object> callback)
    {
        if (TryInjectInstance(out T instance))
        {
            callback(instance);
            return;
        }
        // Waits under typeof(T), so only SetObject<T> with that same T answers it.
        Delegate(typeof(T), callback);
    }

    public void TryOrDelegateInjection(string key, Action<object> callback)
    {
        if (keyedObjects.TryGetValue(key, out object instance))
        {
            callback(instance);
            return;
        }
        Delegate(key, callback);
    }

    public void LiveReferenceDelegation<T>(Action<object> callback)
    {
        if (!liveDelegations.ContainsKey(typeof(T)))
        {
            liveDelegations[typeof(T)] = new List<Action<object>>();
        }
        liveDelegations[typeof(T)].Add(callback);

        if (typedObjects.TryGetValue(typeof(T), out object instance))
        {
            // Called at once when already set, and again on each later SetObject<T>; adding the
            // same callback twice calls it twice.
            callback(instance);
        }
    }

    public void RemoveAllLiveDelegation<T>()
    {
        liveDelegations.Remove(typeof(T));
    }

    // Destroy is for engine objects: the removed object is destroyed too.
    public void RemoveObject<T>(bool destroy = true)
    {
        if (typedObjects.TryGetValue(typeof(T), out object instance))
        {
            typedObjects.Remove(typeof(T));
            DestroyRemoved(instance, destroy);
        }
    }

    // Removes the registration only while it still holds this instance, so a newer one stays.
    public void RemoveObject<T>(T instance)
    {
        if (typedObjects.TryGetValue(typeof(T), out object current) && ReferenceEquals(current, instance))
        {
            typedObjects.Remove(typeof(T));
        }
    }

    public void RemoveObject(string key, bool destroy)
    {
        if (keyedObjects.TryGetValue(key, out object instance))
        {
            keyedObjects.Remove(key);
            DestroyRemoved(instance, destroy);
        }
    }

    void DestroyRemoved(object instance, bool destroy)
    {
        // Non-engine objects give null here and are never destroyed.
        UnityEngine.Object engineObject = instance as UnityEngine.Object;
        if (destroy && engineObject != null)
        {
            UnityEngine.Object.Destroy(engineObject);
        }
    }

    void Delegate(object typeOrKey, Action<object> callback)
    {
        if (!delegatedInjections.ContainsKey(typeOrKey))
        {
            delegatedInjections[typeOrKey] = new List<Action<object>>();
        }
        delegatedInjections[typeOrKey].Add(callback);
    }

    void AnswerDelegations(object typeOrKey, object instance)
    {
        if (delegatedInjections.TryGetValue(typeOrKey, out List<Action<object>> callbacks))
        {
            // Removed before the callbacks run, so each is answered once and a callback that
            // delegates again starts a new list.
            delegatedInjections.Remove(typeOrKey);
            foreach (Action<object> callback in callbacks)
            {
                callback(instance);
            }
        }
    }
}
