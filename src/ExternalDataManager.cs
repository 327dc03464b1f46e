/*
 * Loads JSON tables from the ExternalData folder and exposes them as lazily cached static
 * properties. On first access each getter calls its loader. The loader joins dataPath and a file
 * name, reads the text synchronously through GetTextForStreamingAssets and deserializes it with
 * LitJson's JsonMapper. Results stay cached for the life of the process, so later edits to the
 * files are not seen. The Print methods log each entry and trigger the load if needed.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public static class ExternalDataManager {

    /// <summary>
    /// Folder prefix ending in a slash; every loader appends a file name such as FishData.json to
    /// it.
    /// </summary>
    static string dataPath;

    static ExternalDataManager() {
        dataPath= Application.streamingAssetsPath+"/ExternalData/";
        //如果平台是安卓，则另外设置路径(直接Application.streamingAssetsPath 在安卓上可能读取不到，在PC可以读取到)
        if (Application.platform == RuntimePlatform.Android) {
            //设置路径，就是解压的那个目录
            dataPath = "jar:file://" + Application.dataPath + "!/assets/ExternalData/";
        }
    }

    static Dictionary<string, FishData> _fishDataInfo;
    /// <summary>
    /// 单例读取一次数据
    /// </summary>
    public static Dictionary<string, FishData> FishDataInfo {
        get {
            // The cache test is on null, so a loader that returns null is not cached and the file
            // is read again on the next access.
            if (_fishDataInfo == null) {
                _fishDataInfo = GetFishData();
            }
            return _fishDataInfo;
        }
    }

    /// <summary>
    /// Spins until isDone, blocking the calling thread for the whole read, then logs and returns an
    /// empty string when the request reports an error.
    /// </summary>
    public static string GetTextForStreamingAssets(string path) {
        string filePath = path;

        //使用WWW可以适应各个平台读取
        using (WWW www = new WWW(filePath)) {
            // The loop never yields, so callers get the text in the same frame and need no
            // coroutine.
            while (!www.isDone) { }
            if (www.error != null) {
                Debug.LogError("error : "+filePath);
                // On error the loaders receive an empty string and pass it straight to JsonMapper.
                return string.Empty;
            } else {
                return www.text;
            }
        }
    }

    static Dictionary<string, FishData> GetFishData() {

        // This empty dictionary is replaced by the deserialized result, so it is never what gets
        // returned.
        Dictionary<string, FishData> data = new Dictionary<string, FishData>();

        //文件路径
        string path = dataPath + "FishData.json";

        string jsonStr = GetTextForStreamingAssets(path);
        // The keys come from the JSON object's property names. FightPlayerInfo and PlayerInfo use
        // the entry count as the number of fish levels.
        data = JsonMapper.ToObject<Dictionary<string, FishData>>(jsonStr);
        return data;
    }

    public static void PrintFishDataInfo() {
        foreach (KeyValuePair<string,FishData> item in FishDataInfo) {
            Debug.Log(item.Key.ToString() + ": " + item.Value.ToString());
        }
    }

    static List<StarData> _starDataInfo;
    /// <summary>
    /// Same lazy cache as FishDataInfo, backed by StarData.json.
    /// </summary>
    public static List<StarData> StarDataInfo {
        get {
            if (_starDataInfo == null) {
                _starDataInfo = GetStarDataInfo();
            }
            return _starDataInfo;
        }
    }
    static List<StarData> GetStarDataInfo() {

        List<StarData> data = new List<StarData>();

        //文件路径
        string path = dataPath + "StarData.json";

        string jsonStr = GetTextForStreamingAssets(path);
        data = JsonMapper.ToObject<List<StarData>>(jsonStr);
        return data;
    }

    public static void PrintStarDataInfo() {
        foreach (StarData item in StarDataInfo) {
            Debug.Log(item.ToString());
        }
    }

    static List<RankData> _rankDataInfo;
    /// <summary>
    /// Same lazy cache, backed by RankData.json.
    /// </summary>
    public static List<RankData> RankDataInfo {
        get {
            if (_rankDataInfo == null) {
                _rankDataInfo = GetRankDataInfo();
            }
            return _rankDataInfo;
        }
    }
    static List<RankData> GetRankDataInfo() {

        List<RankData> data = new List<RankData>();

        //文件路径
        string path = dataPath + "RankData.json";

        string jsonStr = GetTextForStreamingAssets(path);
        data = JsonMapper.ToObject<List<RankData>>(jsonStr);
        return data;
    }

    public static void PrintRankDataInfo() {
        foreach (RankData item in RankDataInfo) {
            Debug.Log(item.ToString());
        }
    }

    static List<NameData> _nameDataInfo;
    /// <summary>
    /// Same lazy cache, backed by NameData.json.
    /// </summary>
    public static List<NameData> NameDataInfo {
        get {
            if (_nameDataInfo == null) {
                _nameDataInfo = GetNameDataInfo();
            }
            return _nameDataInfo;
        }
    }
    static List<NameData> GetNameDataInfo() {

        List<NameData> data = new List<NameData>();

        //文件路径
        string path = dataPath + "NameData.json";

        string jsonStr = GetTextForStreamingAssets(path);
        data = JsonMapper.ToObject<List<NameData>>(jsonStr);
        return data;
    }

    public static void PrintNameDataInfo() {
        foreach (NameData item in NameDataInfo) {
            Debug.Log(item.ToString());
        }
    }

    static Config _config;
    /// <summary>
    /// Same lazy cache, backed by Config.json.
    /// </summary>
    public static Config Config {
        get {
            if (_config == null) {
                _config = GetCofig();
            }
            return _config;
        }
    }
    static Config GetCofig() {

        //文件路径
        string path = dataPath + "Config.json";

        string jsonStr = GetTextForStreamingAssets(path);
        Config data = new Config();
        // The new Config from the line above is overwritten here, so none of its defaults are
        // kept.
        data = JsonMapper.ToObject<Config>(jsonStr);
        return data;
    }
}
