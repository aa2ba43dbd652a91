// Stand-in for the level editor's online level store (REDataStore): tiles and segments kept as files in a local folder, first filled from the game's level data.
using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class REDataStore
{
    static REDataStore s_Instance;
    public static REDataStore Instance { get { return s_Instance ?? (s_Instance = new REDataStore()); } }
    public static int RequestsInProgress;
    public static bool IsDownloadingNewData;

    public Action<string, string> OnTileLoad;
    public Action<string, string> OnSegmentLoad;
    public Action<string, string, bool> OnRenameSuccess;
    public Action<string, bool> OnDeleteResponse;

    // The folder comes from the setting PROGRAM_LEVEL_STORE, else .levelstore in the working directory.
    internal static string Folder
    {
        get
        {
            string dir = Environment.GetEnvironmentVariable("PROGRAM_LEVEL_STORE");
            return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), ".levelstore") : dir;
        }
    }

    static string KindFolder(bool isTile)
    {
        string dir = Path.Combine(Folder, isTile ? "tiles" : "segments");
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
            Seed(dir, isTile);
        }
        return dir;
    }

    // A new store holds what the game ships: each tile and segment of the level data.
    static void Seed(string dir, bool isTile)
    {
        string file = Path.Combine(Application.dataPath, "Resources", "JSON", "LevelData", isTile ? "ServerData_tiles.json" : "ServerData_segments.json");
        if (!File.Exists(file)) return;
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            foreach (JsonElement item in doc.RootElement.GetProperty(isTile ? "Tiles" : "Segments").EnumerateArray())
                File.WriteAllText(ItemPath(dir, item.GetProperty("Name").GetString()), item.GetRawText());
    }

    static string ItemPath(string dir, string name) { return Path.Combine(dir, Uri.EscapeDataString(name) + ".json"); }

    static string[] Items(bool isTile)
    {
        string[] files = Directory.GetFiles(KindFolder(isTile), "*.json");
        Array.Sort(files, StringComparer.Ordinal);
        return files;
    }

    static string NameOf(string file) { return Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(file)); }

    // Every tile, then every segment (segments name tiles that must already be there), from a later frame, as the online store answered;
    // each answer is a callback of its own, so one that throws is logged and the rest still come.
    public void Load()
    {
        IsDownloadingNewData = true;
        new GameObject("REDataStore").AddComponent<Delivery>();
    }

    class Delivery : MonoBehaviour
    {
        IEnumerator Start()
        {
            yield return null;
            foreach (string file in Items(true)) Answer(Instance.OnTileLoad, file);
            foreach (string file in Items(false)) Answer(Instance.OnSegmentLoad, file);
            IsDownloadingNewData = false;
            Destroy(gameObject);
        }

        static void Answer(Action<string, string> callback, string file)
        {
            try
            {
                if (callback != null) callback(NameOf(file), File.ReadAllText(file));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public void Add(string name, string json, bool isTile)
    {
        File.WriteAllText(ItemPath(KindFolder(isTile), name), json);
    }

    public void Delete(string name, bool isTile)
    {
        File.Delete(ItemPath(KindFolder(isTile), name));
        if (OnDeleteResponse != null) OnDeleteResponse(name, isTile);
    }

    public void Rename(string src, string dest, bool isTile)
    {
        string dir = KindFolder(isTile);
        if (!File.Exists(ItemPath(dir, src)) || File.Exists(ItemPath(dir, dest)))
        {
            Debug.LogError("Level store: can't rename '" + src + "' to '" + dest + "'");
            return;
        }
        File.Move(ItemPath(dir, src), ItemPath(dir, dest));
        if (OnRenameSuccess != null) OnRenameSuccess(src, dest, isTile);
    }
}
