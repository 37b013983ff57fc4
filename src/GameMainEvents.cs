/// <summary>
/// Holds const event keys. Every key other than PREFIX begins with PREFIX's text, so a listener can
/// recognise this group by checking each key against PREFIX.
/// </summary>
public class GameMainEvents
{
    public const string PREFIX = "evt.GameMain.";
    public const string ADD_GOLD = "evt.GameMain.add-gold";
    public const string ADD_SCORE = "evt.GameMain.add-score";
    public const string ADD_DIAMOND = "evt.GameMain.add-diamond";
    public const string SHOW_POOLGOLD_BTN_RED_DOT = "evt.GameMain.show-poolgold-btn-red-dot";
    public const string HIDE_POOLGOLD_BTN_RED_DOT = "evt.GameMain.hide-poolgold-btn-red-dot";
    public const string REFRESH_POOLGOLD_BTN_DATA = "evt.GameMain.refresh-poolgold-btn-data";
}
