using System.Collections;

/// <summary>
/// What the scenes share: the chosen edition, level, unit and page, and the activity being opened.
/// </summary>
public class GameState {
    public static readonly GameState Instance = new GameState();

    public int ActiveUserAge;
    // Edition code: VAL, ES_VAL, ES_ES or EN; "undefined" until one is chosen.
    public string ActiveUserLanguaje = "undefined";
    public int ActiveUserUnit;
    public int CurrentPageBookSelected;
    public int CurrentBPM;
    public bool FromPopUp;
    public bool HasInternet;
    public IDictionary GameData;
    public string CurrentNotebookCode;
    public string CurrentSheetCode;
    public string CurrentNotebookFolder;
    public Card CurrenCard;
}
