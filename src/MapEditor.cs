/*
 * Runs a map editor in the scene. It loads the current level's model, pairs tiles that share a
 * numName, and lets the user drag parts with the left button or tiles with the right. On release
 * it snaps matching tiles that have different parents. Update, the button handlers and InitMap
 * share level, model, tileArray, mainTileArray and the lastTempObj selection. Awake sets the
 * instance and Start runs InitMap before any drop, because the release logic reads tileArray.
 * Saving writes through DataManager, uploads the level's json file by POST and rebuilds the tile
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapEditor : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and returned by GetInstance, so it stays null until this component wakes.
    /// </summary>
    static MapEditor instance;
    /// <summary>
    /// A 1-based level number. InitMap passes level - 1 to DataManager, while ResetModel and saving
    /// use the value unchanged.
    /// </summary>
    int level = 1;
    Camera mainCam;
    Canvas mainCanvas;
    //正在编辑的模型
    GameObject model;
    public static string btnName;

    /// <summary>
    /// The gap between the grabbed object and the mouse world point at press time, so the object
    /// does not jump to the cursor while dragging.
    /// </summary>
    Vector3 offset;
    bool isDragging;
    /// <summary>
    /// All tiles under the model. InitMap and the show and hide buttons include inactive tiles,
    /// while the add and delete buttons collect only active ones.
    /// </summary>
    Tile[] tileArray;
    Tile[] dragTileArray;
    public GameObject menuUI;
    public GameObject saveUIPrefab;
    GameObject saveUI;
    /// <summary>
    /// True while the save panel is up; Update ignores presses until CloseSaveUI clears it.
    /// </summary>
    bool inSave;

    Ray2D ray2d;
    GameObject tempObj;
    GameObject lastTempObj;
    RaycastHit2D info;
    RaycastHit2D[] infoArray;
    Tile tempTile1;
    Tile tempTile2;
    float m;
    /// <summary>
    /// The parent rect areas (width times height) of the two tiles compared on release; the tile
    /// with the smaller area is the one moved.
    /// </summary>
    float quality1;
    float quality2;

    public Text numNameText;
    public InputField numNameInputField;
    public InputField levelInputField;

    /// <summary>
    /// One slot per tile number at index numName - 1, sized for pairs: 7 tiles give CeilToInt(3.5)
    /// = 4 slots.
    /// </summary>
    Tile[] mainTileArray;
    static int level_max;
    public static int Level_max { get => level_max; set => level_max = value; }

    //保存的数据发送接口
    string url = "";
    public static MapEditor GetInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        mainCam = Camera.main;
        mainCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        InitMap();

        //监听
        numNameInputField.onEndEdit.AddListener(s => { OnNumNameEndEdit(s); });
        levelInputField.onEndEdit.AddListener(s => { OnLevelEndEdit(s); });

    }
    void InitMap()
    {
        model = GameObject.FindGameObjectWithTag("Model");
        // The model is found by its Model tag, so after ResetModel the old one must already be
        // gone. DataManager receives the zero-based index and can replace the reference.
        DataManager.GetInstance().InitMap(ref model, level - 1);
        // true includes inactive tiles, so hidden tiles still get twins and slots, while partArray
        // below holds only active parts.
        tileArray = model.GetComponentsInChildren<Tile>(true);
        model.GetComponent<Model>().partArray = model.GetComponentsInChildren<Part>();

        mainTileArray = new Tile[Mathf.CeilToInt(tileArray.Length * 0.5f)];  //tile要计量静态图标

        // Every ordered pair is checked, so each tile of a matching pair links to the other. With
        // three equal numbers, a tile keeps the last match in array order.
        for (int i = 0; i < tileArray.Length; i++)
        {
            for (int j = 0; j < tileArray.Length; j++)
            {
                if (tileArray[i] != tileArray[j])
                {
                    if (tileArray[i].numName == tileArray[j].numName)
                    {
                        tileArray[i].twinsTile = tileArray[j];
                        // A number past the slot count gets no slot; the other tiles are still paired.
                        if (int.Parse(tileArray[i].numName) - 1 >= mainTileArray.Length)
                        {
                            continue;
                        }
                        // Both tiles of a pair write the same slot, so the later one in array
                        // order stays. For A "1", B "2", C "1", D "2", slot 0 holds C and slot 1
                        // holds D. numName must parse as an integer of at least 1 for tiles that
                        // have a twin.
                        mainTileArray[int.Parse(tileArray[i].numName) - 1] = tileArray[i];
                    }
                }
            }
        }
    }

    public void OnLevelEndEdit(string s)
    {
        Debug.Log(s);
        // int.Parse throws on text that is not an integer, which leaves the current model in
        // place.
        level = int.Parse(s);
        ResetModel();
    }
    public void OnNumNameEndEdit(string s)
    {
        // Only a selected Tile is renamed. Twins and slots are not rebuilt until InitMap runs
        // again, on save or reload.
        if (lastTempObj != null && lastTempObj.tag == "Tile")
        {
            lastTempObj.GetComponent<Tile>().numName = s;
            lastTempObj.GetComponentInChildren<Text>().text = s;
        }
    }
    public void OnClickCleanCache()
    {
        PlayerPrefs.DeleteAll();
        ResetModel();
    }
    public void OnClickShowTile()
    {
        // Collects inactive tiles too, so tiles hidden earlier can be shown again.
        tileArray = model.GetComponentsInChildren<Tile>(true);
        for (int i = 0; i < tileArray.Length; i++)
        {
            tileArray[i].gameObject.SetActive(true);
        }
    }
    public void OnClickHideTile()
    {
        tileArray = model.GetComponentsInChildren<Tile>(true);
        for (int i = 0; i < tileArray.Length; i++)
        {
            tileArray[i].gameObject.SetActive(false);
        }
    }
    public void OnClickLastButton()
    {
        if (level == 1)
        {
            return;
        }
        level--;
        // Setting the text from code does not raise onEndEdit, so the model is reloaded directly
        // here.
        levelInputField.text = level.ToString();
        ResetModel();
    }
    public void OnClickNextButton()
    {
        if (level == Level_max)
        {
            return;
        }
        level++;
        levelInputField.text = level.ToString();
        ResetModel();
    }

    public void OnClickUpLayerButton()
    {
        // Needs a selection, and only objects tagged part are reordered. In a UI canvas a later
        // sibling draws on top, so index + 1 raises the part one layer.
        if (lastTempObj.tag == "part")
        {
            int _siblingIndex = lastTempObj.transform.GetSiblingIndex();
            if (_siblingIndex < lastTempObj.transform.parent.childCount)
            {
                lastTempObj.transform.SetSiblingIndex(_siblingIndex + 1);
            }
        }
    }
    public void OnClickDownLayerButton()
    {
        if (lastTempObj.tag == "part")
        {
            int _siblingIndex = lastTempObj.transform.GetSiblingIndex();
            // Index 1 is the lowest slot reachable: a part at 2 moves to 1, and one at 1 or 0
            // stays where it is.
            if (_siblingIndex > 1)
            {
                lastTempObj.transform.SetSiblingIndex(_siblingIndex - 1);
            }
        }
    }
    public void OnClickAddTile()
    {
        if (lastTempObj.tag == "part")
        {
            GameObject cloneObj = Resources.Load<GameObject>("Prefabs/TilePrefab");
            GameObject obj = Instantiate<GameObject>(cloneObj, lastTempObj.transform);
            // Index 0 makes the new tile the first child, so it draws beneath the part's other
            // children. The refresh below sees only active tiles.
            obj.transform.SetSiblingIndex(0);
            tileArray = model.GetComponentsInChildren<Tile>();
        }
    }
    public void OnClickDeleteTile()
    {
        if (lastTempObj.tag == "Tile")
        {
            // DestroyImmediate removes the object at once, so the refresh below no longer finds
            // it; Destroy would wait until the frame ends.
            DestroyImmediate(lastTempObj);
            tileArray = model.GetComponentsInChildren<Tile>();
        }
    }
    public void OnClickSave()
    {
        if (lastTempObj != null)
        {
            // Clears the red selection highlight before the model goes to SaveMapData.
            lastTempObj.GetComponent<Image>().color = Color.white;
        }
        // Receives the 1-based level, while InitMap passes level - 1.
        DataManager.GetInstance().SaveMapData(model, level);
        menuUI.SetActive(false);
        saveUI = Instantiate(saveUIPrefab, mainCanvas.transform);
        // Blocks presses in Update until CloseSaveUI runs three seconds later through Invoke.
        inSave = true;

        // StartCoroutine runs UploadMapData up to its first yield at once, so the json file is read
        // here, after SaveMapData and before InitMap.
        ToServerMapData();
        InitMap();
        Invoke("CloseSaveUI", 3);
    }
    public void ToServerMapData()
    {
        StartCoroutine(UploadMapData());
    }

    IEnumerator UploadMapData()
    {
        // Reads the saved file synchronously from Application.dataPath/Resources, for example
        // mapData-3.json for level 3. A missing file throws before any request is sent.
        byte[] mapDataBytes = System.IO.File.ReadAllBytes(Application.dataPath + "/Resources/mapData-" + level + ".json");
        WWWForm form = new WWWForm();
        form.AddBinaryData("file", mapDataBytes, "mapData.json", "a/json");

        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form))
        {
            // Waits for the POST to finish. The using block disposes the request after either
            // branch logs its outcome, and nothing else changes on success or failure.
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                string jsonStr = www.downloadHandler.text;
                Debug.Log("服务器返回值" + jsonStr);
            }
        }
    }


    public void CloseSaveUI()
    {
        menuUI.SetActive(true);
        inSave = false;
        DestroyImmediate(saveUI);
    }
    public void ResetModel()
    {
        // The prefab path is built from the level, for example Prefabs/Level/Model3. If no such
        // prefab exists, obj is null and Instantiate throws.
        string name = "Prefabs/Level/Model" + level;
        Debug.Log(name);
        // Immediate destruction matters here: InitMap looks the model up by tag, and a plain
        // Destroy would leave the old model findable this frame.
        DestroyImmediate(model);
        GameObject obj = Resources.Load<GameObject>(name);
        Debug.Log(obj);
        model = Instantiate<GameObject>(obj, mainCanvas.transform);
        InitMap();
    }
    public void PlayPrompt()
    {
        for (int i = 0; i < mainTileArray.Length; i++)
        {
            // Expects every slot to be filled and twinned. Each call moves one tile's group onto
            // its twin and merges the two.
            TileMoveTo2(mainTileArray[i], mainTileArray[i].twinsTile);
        }
    }
    void TileMoveTo(Tile t1, Tile t2)
    {
        //t1: 点击的件
        //t2 目标件
        t1.transform.parent.position += (t2.transform.position - t1.transform.position);
    }
    /// <summary>
    /// Works like TileMoveTo, but shifts the transform that Constant.GetTopPart returns for t1's
    /// parent, then passes the model and both top transforms to Constant.MergePart.
    /// </summary>
    void TileMoveTo2(Tile t1, Tile t2)
    {
        //t1: 点击的件
        //t2 目标件
        Constant.GetTopPart(t1.transform.parent).position += (t2.transform.position - t1.transform.position);
        m = (t1.transform.position - t2.transform.position).magnitude;
        Constant.MergePart(model.transform, Constant.GetTopPart(t2.transform), Constant.GetTopPart(t1.transform));
    }

    /// <summary>
    /// 播放初始动画，让件分散开
    /// </summary>
    public void PlayMove()
    {
        for (int i = 0; i < mainTileArray.Length; i++)
        {
            // PlayPrompt runs once per slot, so the full pairing pass repeats mainTileArray.Length
            // times.
            PlayPrompt();
        }

        for (int i = 0; i < model.GetComponent<Model>().partArray.Length; i++)
        {
            // Every part is reparented directly under the model, so the bounds loop below sees all
            // parts as children.
            model.GetComponent<Model>().partArray[i].transform.parent = model.transform;
        }
        Vector3 tempPartOffset = new Vector3();
        // The bounds start empty, so only the parts make up the box.
        Vector3 maxPosition = new Vector3(float.MinValue, float.MinValue, 0);
        Vector3 minPosition = new Vector3(float.MaxValue, float.MaxValue, 0);
        for (int i = 0; i < model.transform.childCount; i++)
        {
            Transform _childTran = model.transform.GetChild(i).transform;
            Vector2 childSizeDelta = model.transform.GetChild(i).GetComponent<RectTransform>().sizeDelta;
            // Each child's half sizeDelta along its local x and y axes is mapped to world space to
            // widen the box.
            maxPosition.x = _childTran.TransformPoint(new Vector3( childSizeDelta.x*0.5f,0,0)).x > maxPosition.x ? _childTran.TransformPoint(new Vector3(childSizeDelta.x * 0.5f,0,0)).x : maxPosition.x;
            maxPosition.y = _childTran.TransformPoint(new Vector3(0 , childSizeDelta.y * 0.5f, 0)).y > maxPosition.y ? _childTran.TransformPoint(new Vector3(0,childSizeDelta.y * 0.5f,0)).y : maxPosition.y;

            minPosition.x= _childTran.TransformPoint(new Vector3(-childSizeDelta.x * 0.5f, 0, 0)).x < minPosition.x ? _childTran.TransformPoint(new Vector3(-childSizeDelta.x * 0.5f,0,0)).x : minPosition.x;
            minPosition.y= _childTran.TransformPoint(new Vector3(0,-childSizeDelta.y*0.5f,0)).y < minPosition.y ? _childTran.TransformPoint(new Vector3(0,- childSizeDelta.y * 0.5f, 0)).y : minPosition.y;

        }
        // The corners sum to twice the box center. Max (4,6) and min (-2,2) give an offset of
        // (-1,-4), which centers the box on world (0,0). With no children the sum is
        // float.MinValue + float.MaxValue = 0, so nothing moves.
        tempPartOffset = maxPosition + minPosition;

        tempPartOffset = -tempPartOffset * 0.5f;
        for (int i = 0; i < model.transform.childCount; i++)
        {
            model.transform.GetChild(i).position += tempPartOffset;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            // This return ends the whole Update, so drag and release handling are also skipped
            // while saving.
            if (inSave)
            {
                return;
            }
            if (lastTempObj != null)  //鼠标点击，如果之前修改过颜色
            {
                // Removes the highlight from the previous selection. A destroyed selection
                // compares equal to null and is skipped.
                lastTempObj.GetComponent<Image>().color = Color.white;
            }
            // A zero-direction ray returns every 2D collider under the mouse point.
            ray2d = new Ray2D(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            infoArray = Physics2D.RaycastAll(ray2d.origin, ray2d.direction);
            info = new RaycastHit2D();
            // Takes the first hit with the matching tag. If both buttons go down together, the
            // part test runs first for each hit.
            for (int i = 0; i < infoArray.Length; i++)
            {
                if (Input.GetMouseButtonDown(0) && infoArray[i].transform.gameObject.CompareTag("part"))  //点击了Part部件
                {
                    info = infoArray[i];
                    break;
                }
                if (Input.GetMouseButtonDown(1) && infoArray[i].transform.gameObject.CompareTag("Tile"))  //右键点击了Tile部件
                {
                    info = infoArray[i];
                    break;
                }
            }
            // A miss leaves tempObj null from the last release, so the hold and release blocks
            // return early. lastTempObj keeps the old selection, which is now white.
            if (info.collider != null)    //射线碰撞对象不是空
            {
                isDragging = true;
                tempObj = info.transform.gameObject;     //正要拖动会存到这个物体上
                lastTempObj = tempObj;                   //已经拖动的物体会记录到这个物体上
                offset = tempObj.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
                tempObj.GetComponent<Image>().color = Color.red;
            }
        }
        if (Input.GetMouseButton(0)||Input.GetMouseButton(1))
        {
            if (tempObj == null)
            {
                return;
            }
            if (isDragging)
            {
                tempObj.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
            }
        }
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            if (tempObj == null)
            {
                return;
            }
            dragTileArray = tempObj.GetComponentsInChildren<Tile>();
            for (int i = 0; i < dragTileArray.Length; i++)
            {
                for (int j = 0; j < tileArray.Length; j++)
                {
                    tempTile1 = dragTileArray[i];
                    tempTile2 = tileArray[j];
                    if (!tempTile1.transform.parent.Equals(tempTile2.transform.parent))    //父物体不是同一个，如果是同一个父物体的话，就不能发生互动吸附
                    {
                        if (tempTile1 != tempTile2)
                        {
                            if (tempTile1.numName.Equals(tempTile2.numName))   //数字匹配
                            {
                                m = (tempTile1.transform.position - tempTile2.transform.position).magnitude; //向量之间的大小
                                if (m <= Constant.TILE_DISTANCE_MAX && m > Constant.TILE_DISTANCE_MIN)    //太接近不吸附了
                                {
                                    //记录锚点父物体的质量
                                    quality1 = tempTile1.transform.parent.GetComponent<RectTransform>().rect.width* tempTile1.transform.parent.GetComponent<RectTransform>().rect.height;
                                    quality2 = tempTile2.transform.parent.GetComponent<RectTransform>().rect.width * tempTile2.transform.parent.GetComponent<RectTransform>().rect.height;
                                    // With areas of 100x50 = 5000 and 80x80 = 6400, quality1 is
                                    // the smaller, so the dragged tile's parent moves. Equal areas
                                    // also move the dragged side.
                                    if (quality1 > quality2)  //移动质量少的一方,如果父物体的质量小，而且相等，则直接改变相等父物体的位置，也可以。
                                    {
                                        TileMoveTo(tempTile2, tempTile1);
                                    }
                                    else
                                    {
                                        TileMoveTo(tempTile1, tempTile2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Clears the drag state so a later hold or release without a new press does nothing.
            tempTile1 = null;
            tempTile2 = null;
            isDragging = false;
            tempObj = null;
        }
    }
}
