/*
 * Holds level tables and caches as static state behind a lazily made singleton. LoadString parses
 * tab-separated text into rows of cells kept in `all` under a file name. LoadLevelData turns the
 * "levelData" table into stage items, which the level accessors read by list index. LoadMapData
 * fills a list of per-level JSON layouts whose position i holds level i+1, and InitMap and
 * SaveMapData reach that list through the numeric level ID.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System;

public class DataManager
{
    private static DataManager instance = null;
    private static List<LevelListS2C.StagesItem> levelJoList = new List<LevelListS2C.StagesItem>();//正式关卡数据
    private static List<LevelListS2C.StagesItem> currentLevelJoList = new List<LevelListS2C.StagesItem>();//正式关卡数据
    private static List<JObject> mapJoList = new List<JObject>();//关卡构建数据
    private static Dictionary<string, AssetBundle> imageAsset = new Dictionary<string, AssetBundle>();

    public string[] levelNameData;

    public static DataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new DataManager();
        }

        return instance;
    }
    /// <summary>
    /// Empties every static cache, including the parsed tables in `all`, then forces a collection;
    /// bundles in imageAsset are only dropped from the dictionary, not unloaded.
    /// </summary>
    public static void Clear()
    {
        imageAsset.Clear();
        LevelJoList.Clear();
        CurrentLevelJoList.Clear();
        mapJoList.Clear();


        all.Clear();

        GC.Collect();
    }
    public static List<LevelListS2C.StagesItem> LevelJoList { get => levelJoList; set => levelJoList = value; }

    public static List<LevelListS2C.StagesItem> CurrentLevelJoList { get => currentLevelJoList; set => currentLevelJoList = value; }

    private static InsterAdConfig insterAdConfig;
    public static InsterAdConfig InsterAdConfig { get => insterAdConfig; set => insterAdConfig = value; }

    public static Dictionary<string, List<List<string>>> all = new Dictionary<string, List<List<string>>>();

    /// <summary>
    /// Level and map data are read only while a MapEditor instance exists, and the error table is
    /// read in every case. LoadAllLevelData must run before LoadMapData, whose loop count comes
    /// from MapEditor.Level_max, which LoadLevelData sets.
    /// </summary>
    public DataManager()
    {
        if (MapEditor.GetInstance() != null)//只有编辑器阶段才读
        {
            LoadString(Resources.Load<TextAsset>("levelData").text, "levelData");

            LoadAllLevelData();
            LoadMapData();
        }
        LoadString(Resources.Load<TextAsset>("errorData").text, "errorData");
    }

    public static void ClearImageAsset()
    {
    }
    public static void SetImageAsset(string name,AssetBundle ab)
    {
        // Removing "image/" and every '-' makes "image/a-b" and "ab" the same key; a bundle stored
        // under an existing key replaces the earlier one.
        name = name.Replace("image/", "").Replace("-","");

        if (!imageAsset.ContainsKey(name))
        {
            imageAsset.Add(name, ab);
        }
        else
        {
            imageAsset.Remove(name);
            imageAsset.Add(name, ab);
        }
    }
    public static bool GetImageAsset(string name, out AssetBundle ab) {

        name = name.Replace("image/", "").Replace("-", "");

        return imageAsset.TryGetValue(name,out ab);
    }

    /// <summary>
    /// Any earlier table under the same file name is dropped first, so reloading replaces it
    /// instead of throwing on a duplicate key.
    /// </summary>
    public static void LoadString(string str, string fileName)
    {
        if (all.TryGetValue(fileName, out List<List<string>> everyLine))
        {
            all.Remove(fileName);
        }

        everyLine = new List<List<string>>();

        string[] lines = str.Split('\n');
        for (int i = 0; i < lines.Length; ++i)
        {
            // Splitting on '\n' leaves a '\r' on CRLF text, and the last character of every line
            // is cut, so "3\tA\r" becomes the cells "3" and "A".
            lines[i] = lines[i].Substring(0, lines[i].Length - 1);//替换掉换行符

            var singleWords = lines[i].Split('\t');
            List<string> hangData = new List<string>();

            for (int j = 0; j < singleWords.Length; ++j)
                hangData.Add(singleWords[j]);

            everyLine.Add(hangData);
        }

        all.Add(fileName, everyLine);

    }

    public static void LoadAllLevelData()
    {
        LoadLevelData("levelData");
    }

    /// <summary>
    /// Row 0 is a header that sets the column count, and reading stops at the first row of another
    /// width. The columns are id, name, res_name, res_path and suction. CurrentLevelJoList is
    /// cleared here but LevelJoList is not, so each call appends to LevelJoList.
    /// </summary>
    public static void LoadLevelData(string confName)
    {
        CurrentLevelJoList.Clear();


        List<List<string>> outlist;
        all.TryGetValue(confName,out outlist);

        for (int i = 1; i < outlist.Count; i++)
        {
            if (i > 0 && outlist[i].Count != outlist[0].Count)
                break;

            LevelListS2C.StagesItem stageItem = new LevelListS2C.StagesItem
            {
                id = int.Parse(outlist[i][0]),
                name = outlist[i][1],
                res_name = outlist[i][2],
                res_path = outlist[i][3],
                suction = int.Parse(outlist[i][4]),
                weigh = 0
            };
            CurrentLevelJoList.Add(stageItem);
            LevelJoList.Add(stageItem);
        }

        if (MapEditor.GetInstance() != null)
        {
            // Counts every row after the header, including rows past the one that stopped the
            // loop.
            MapEditor.Level_max = outlist.Count-1;
        }
    }
    public static bool GetList(string key, out List<List<string>> outlist)
    {
        // The stored table name is the key with the current language appended.
        if (!all.TryGetValue(key + Global.GetLanguage(), out outlist))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 通过错误码后去错误信息
    /// </summary>
    public static string GetErrorData(string code)
    {
        // Index 0 is the fallback, so an unmatched code returns the header row's third cell;
        // column 0 holds codes and column 2 messages.
        int index = 0;
        if (!all.TryGetValue("errorData", out List<List<string>> errorRows))
        {
            return null;
        }

        for (int i = 1; i < errorRows.Count; i++)
        {
            if (i > 0 && errorRows[i].Count != errorRows[0].Count)
                break;
            if (code == errorRows[i][0])
            {
                index = i;
                break;
            }
        }

        return errorRows[index][2];
    }
    ///<summary>获取关卡数据剩余数量</summary>
    public static int GetLevelNumRemainder()
    {
         // With 10 levels and LevelDataIndex 7, two levels remain.
         return LevelJoList.Count - (GameMain.GetInstance().LevelDataIndex + 1);
    }

    ///<summary>是否加载关卡列表当前关卡数据</summary>
    public static bool IsLoadLevellistLevel()
    {
        if (GetLevelNumRemainder() <= GameMain.Load_advance_level)
            return true;
        else
            return false;
    }

    #region 读关卡数据接口
    public static int GetSuction(int index)
    {
        return LevelJoList[index].suction;
    }

    public static string GetABName(int index)
    {
        return LevelJoList[index].res_path;

    }
    public static string GetModelName(int index)
    {
        return LevelJoList[index].res_name;
    }

    /// <summary>获取关卡服务器ID</summary>
    public static int GetLevelServerID(int index)
    {
        return LevelJoList[index].id;
    }
    /// <summary>获取关卡数字ID</summary>
    public static int GetLevelID(int index)
    {
        // Indexes past the end are clamped to the last level; negative ones are not.
        if (index >= LevelJoList.Count)
        {
            index = LevelJoList.Count - 1;
        }
        // The ID is whatever follows the first five characters of res_name, so "abcde12" gives 12.
        return int.Parse(LevelJoList[index].res_name.Substring(5));
    }
    /// <summary>获取关卡name</summary>
    public static string GetLevelName(int index)
    {
        return LevelJoList[index].name;
    }

    /// <summary>获取关卡数量</summary>
    public static int GetLevelMax()
    {
        return LevelJoList.Count;
    }
    #endregion

    /// <summary>初始化地图，有本地存储优先读本地存储</summary>
    public void InitMap(ref GameObject model, int index)
    {
        // A layout saved in PlayerPrefs wins; otherwise the ID is a 1-based position in mapJoList.
        if (PlayerPrefs.HasKey("mapData-" + GetLevelID(index)))
            JSONTemplates.ToModel(JObject.Parse(PlayerPrefs.GetString("mapData-" + GetLevelID(index))), ref model);
        else
            JSONTemplates.ToModel(mapJoList[GetLevelID(index) - 1], ref model);
    }

    public void SaveMapData(GameObject model, int level)
    {
        // The layout is kept in memory, written as JSON under the project's Resources folder and
        // copied into PlayerPrefs, which InitMap reads first.
        mapJoList[level - 1] = JSONTemplates.FromModel(model);

        System.IO.FileInfo fileInfo = new System.IO.FileInfo(
            Application.dataPath + "/Resources/" + "mapData-" + level + ".json");
        System.IO.StreamWriter writer = fileInfo.CreateText();
        writer.WriteLine(mapJoList[level - 1].ToString());
        writer.Flush();
        writer.Close();
        writer.Dispose();

        PlayerPrefs.SetString("mapData-" + level, mapJoList[level - 1].ToString());
    }
    public static void LoadMapData(AssetBundle ab=null)
    {
        mapJoList = new List<JObject>();


        if (ab!=null)
        {
            // Names mapData-1 up to the bundle's asset count are tried and missing ones skipped,
            // so a gap shifts later layouts down one position.
            for (int i = 0; i < ab.GetAllAssetNames().Length; i++)
            {
                TextAsset levelJsonTex = ab.LoadAsset<TextAsset>("mapData-" + (i + 1));
                if(levelJsonTex!=null)
                mapJoList.Add(JObject.Parse(levelJsonTex.text));

            }

        }
        else
        {
            // Without a bundle the count comes from GameMain when it exists, else MapEditor, else
            // stays zero.
            int levelNum = 0;
            if (GameMain.GetInstance() != null)
            {
                levelNum = GameMain.Level_max;
            
            } 
            else if (MapEditor.GetInstance() != null)
            {
                levelNum = MapEditor.Level_max;
            }

            for (int i = 0; i < levelNum; i++)
            {
                TextAsset levelJsonTex = Resources.Load<TextAsset>("mapData-" + (i + 1));
                mapJoList.Add(JObject.Parse(levelJsonTex.text));
            }
        }

    }
}
