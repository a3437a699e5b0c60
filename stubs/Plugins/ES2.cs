// Stand-in for ES2 (Easy Save 2): values saved under "file?tag=name" paths. Each file is a JSON
// object of tag -> value in Application.persistentDataPath. Loading from a missing file or tag
// throws. Multi-dimensional arrays are stored flattened (row-major), so LoadArray reads them back.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
    public static void Save<T>(T param, string path) { Write(path, ToNode(param)); }
    public static void Save<T>(T[] param, string path) { Write(path, ToNode(param)); }

    public static T Load<T>(string path) { return JsonSerializer.Deserialize<T>(Read(path)); }
    public static T[] LoadArray<T>(string path) { return JsonSerializer.Deserialize<T[]>(Read(path)); }

    // With a tag: the file has that tag; without: the file exists.
    public static bool Exists(string path)
    {
        Split(path, out string file, out string tag);
        if (!File.Exists(FullPath(file))) return false;
        return tag == null || ReadFile(file).ContainsKey(tag);
    }

    static JsonNode ToNode(object value)
    {
        if (value is System.Array a && a.Rank > 1)
        {
            var flat = new JsonArray();
            foreach (object e in a) flat.Add(JsonSerializer.SerializeToNode(e, a.GetType().GetElementType()));
            return flat;
        }
        return value == null ? null : JsonSerializer.SerializeToNode(value, value.GetType());
    }

    static void Write(string path, JsonNode value)
    {
        Split(path, out string file, out string tag);
        if (tag == null) throw new System.ArgumentException("ES2: no tag in path \"" + path + "\"");
        JsonObject data = File.Exists(FullPath(file)) ? ReadFile(file) : new JsonObject();
        data[tag] = value;
        string full = FullPath(file);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllText(full, data.ToJsonString());
    }

    static JsonNode Read(string path)
    {
        Split(path, out string file, out string tag);
        if (!File.Exists(FullPath(file))) throw new FileNotFoundException("ES2: file \"" + file + "\" does not exist", FullPath(file));
        JsonObject data = ReadFile(file);
        if (tag == null || !data.ContainsKey(tag)) throw new KeyNotFoundException("ES2: tag \"" + tag + "\" not found in \"" + file + "\"");
        return data[tag];
    }

    static JsonObject ReadFile(string file)
    {
        return JsonNode.Parse(File.ReadAllText(FullPath(file))).AsObject();
    }

    static string FullPath(string file) { return Path.Combine(Application.persistentDataPath, file); }

    // "file?tag=name" -> file, name (tag null when the path has none).
    static void Split(string path, out string file, out string tag)
    {
        tag = null;
        int q = path.IndexOf('?');
        file = q < 0 ? path : path.Substring(0, q);
        if (q < 0) return;
        foreach (string part in path.Substring(q + 1).Split('&'))
            if (part.StartsWith("tag=")) tag = part.Substring(4);
    }
}
