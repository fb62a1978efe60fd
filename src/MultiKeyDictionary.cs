using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing outer key adds an empty inner dictionary, so even plain lookups
            // grow the collection.
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            TryGetValue(key, out var result);
            return result;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        // This check neither adds nor creates entries; a missing outer key gives false.
        TryGetValue(key1, out var result);
        return result?.ContainsKey(key2) == true;
    }
}
