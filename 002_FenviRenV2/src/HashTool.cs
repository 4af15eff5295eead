using System.Collections;

/// <summary>Reading values out of decoded JSON (JSON.jsonDecode).</summary>
public static class HashTool
{
    /// <summary>The value under key, or null when the table is null or has no such key.</summary>
    public static object RandHash(object table, string key)
    {
        Hashtable ht = table as Hashtable;
        if (ht == null || !ht.ContainsKey(key))
        {
            return null;
        }
        return ht[key];
    }

    /// <summary>The value under key, or def when there is none or it is null.</summary>
    public static object RandHashDefault(object table, string key, object def)
    {
        return RandHash(table, key) ?? def;
    }

    public static Hashtable ObjAsHashtable(object obj)
    {
        return obj as Hashtable;
    }
}
