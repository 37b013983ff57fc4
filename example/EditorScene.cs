/*
 * Builds the level-editor scene: a camera, a canvas, a model object under the canvas, and a
 * MapEditor object whose fields receive the menu, its labels and input fields. Build wires each
 * menu button straight to a MapEditor handler. Asset makes the save confirmation object while
 * Player.CreatingAssets is set and stores it in saveUIPrefab.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The level editor's scene: canvas, a model tagged Model, MapEditor with its fields, and its menu of buttons
/// wired to MapEditor's handlers as the scene wires them.
/// </summary>
public static class EditorScene
{
    public const string Name = "MapEditor";

    public static void Build()
    {
        Camera();
        Transform canvas = Canvas().transform;
        GameObject model = Model("Model");
        model.transform.SetParent(canvas, false);

        // MapEditor is a root object and is not under the canvas, so its handlers reach the UI
        // only through the fields assigned below.
        var editorObj = new GameObject("MapEditor");
        MapEditor editor = editorObj.AddComponent<MapEditor>();

        GameObject menu = Node("menuUI", canvas, 0, -800, 1080, 300);
        editor.menuUI = menu;
        Transform m = menu.transform;
        // The twelve buttons form two rows of six: y 100 and y 0, each row at x -450, -270, -90,
        // 90, 270 and 450.
        Btn("lastBtn", m, -450, 100, editor.OnClickLastButton);
        Btn("nextBtn", m, -270, 100, editor.OnClickNextButton);
        Btn("upLayerBtn", m, -90, 100, editor.OnClickUpLayerButton);
        Btn("downLayerBtn", m, 90, 100, editor.OnClickDownLayerButton);
        Btn("addTileBtn", m, 270, 100, editor.OnClickAddTile);
        Btn("deleteTileBtn", m, 450, 100, editor.OnClickDeleteTile);
        Btn("showTileBtn", m, -450, 0, editor.OnClickShowTile);
        Btn("hideTileBtn", m, -270, 0, editor.OnClickHideTile);
        Btn("cleanCacheBtn", m, -90, 0, editor.OnClickCleanCache);
        Btn("promptBtn", m, 90, 0, editor.PlayPrompt);
        Btn("moveBtn", m, 270, 0, editor.PlayMove);
        Btn("saveBtn", m, 450, 0, editor.OnClickSave);
        editor.numNameText = Label("numNameText", m, "编号", -300, -100);
        editor.numNameInputField = Node<InputField>("numNameInputField", m, -100, -100, 160, 60);
        Label("levelLabel", m, "关卡", 100, -100);
        editor.levelInputField = Node<InputField>("levelInputField", m, 300, -100, 160, 60);
        // The level field starts at "1" before the first frame runs.
        editor.levelInputField.text = "1";

        editor.saveUIPrefab = Asset();
    }

    private static GameObject Asset()
    {
        // The flag stays set only while SaveUI and its label are built, then is cleared before the
        // object is returned.
        Player.CreatingAssets = true;
        GameObject save = Node("SaveUI", null, 0, 0, 600, 200);
        Label("Text", save.transform, "保存成功");
        Player.CreatingAssets = false;
        return save;
    }
}
