/*
 * Joins segments with "/" in order, e.g. ("a","b","c") gives "a/b/c"; an empty array throws on
 * paths[0].
 */
using UnityEngine;

public static class PathUtility
{
    public static string Combine(params string[] paths)
    {
        string pathCombined = paths[0];
        for (int i = 1; i < paths.Length; ++i)
        {
            pathCombined = string.Concat(pathCombined, "/", paths[i]);
        }
        return pathCombined;
    }
}
