// The host's `map` command: a top-down character map of the active objects, one cell a world unit.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

static class LevelMap
{
    /// <summary>
    /// Tags are checked before names, so a Player or Monster tag always decides. Name parts then
    /// win in this order, so "door wall" gives 'D'. The null char marks objects that stay off the
    /// map.
    /// </summary>
    static char Symbol(GameObject go)
    {
        string name = go.name.ToLowerInvariant();
        if (go.tag == "Player") return 'P';
        if (go.tag == "Monster") return 'M';
        if (name.Contains("artifact")) return 'A';
        if (name.Contains("door")) return 'D';
        if (name.Contains("wall")) return '#';
        if (name.Contains("grass")) return ',';
        if (name.Contains("floor")) return '.';
        return '\0';
    }

    public static string Draw()
    {
        Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
        foreach (GameObject go in Engine.AllObjects())
        {
            char c = Symbol(go);
            if (c == '\0' || !go.activeInHierarchy) continue;
            Vector3 p = go.transform.position;
            (int, int) key = (Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.z));
            // Where several objects fall in one cell the higher Rank wins: a '#' (rank 3) under a
            // 'P' (rank 7) shows as P.
            if (!cells.TryGetValue(key, out char old) || Rank(c) > Rank(old)) cells[key] = c;
        }
        if (cells.Count == 0) return "(no level)\n";
        int minX = int.MaxValue, maxX = int.MinValue, minZ = int.MaxValue, maxZ = int.MinValue;
        foreach ((int x, int z) in cells.Keys)
        {
            minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
            minZ = Math.Min(minZ, z); maxZ = Math.Max(maxZ, z);
        }
        StringBuilder map = new StringBuilder();
        // Rows run from the largest z down, so larger z prints at the top. Each row covers the
        // full min..max x range, with blanks where no cell was set.
        for (int z = maxZ; z >= minZ; z--)
        {
            for (int x = minX; x <= maxX; x++) map.Append(cells.TryGetValue((x, z), out char c) ? c : ' ');
            map.Append('\n');
        }
        return map.ToString();
    }

    /// <summary>
    /// The position in this string is the priority. A char not in it gives -1, below all the
    /// others.
    /// </summary>
    static int Rank(char c) { return ",._#DAMP".IndexOf(c); }
}
