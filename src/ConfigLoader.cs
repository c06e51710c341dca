using System.Collections.Generic;

/// <summary>
/// Reads StreamingAssets/SceneConfig.txt: one line per scene level (0 to 9), each line the scene's
/// prefab names separated by ','.
/// </summary>
public static class ConfigLoader
{
    /// <summary>
    /// One list of names per non-empty line, in file order, so the list at index n is scene level
    /// n. Line breaks may be "\n" or "\r\n"; spaces around a line are dropped.
    /// </summary>
    public static List<List<string>> BuildList(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim('\r', ' ');
            if (line.Length == 0)
            {
                continue;
            }
            rows.Add(new List<string>(line.Split(',')));
        }
        return rows;
    }
}
