/*
 * Caches WWW downloads by file name without directory or extension. For example, a/icon.png
 * followed by b/icon.jpg returns the first request, whether or not it has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ResourceM
{
    static Dictionary<string, WWW> wwws = new Dictionary<string, WWW>();
    public static WWW Download(string url)
    {
        string key = Path.GetFileNameWithoutExtension(url);
        if (wwws.ContainsKey(key))
        {
            return wwws[key];
        }
        var www = new WWW(url);
        wwws[key] = www;
        return www;
    }
}
