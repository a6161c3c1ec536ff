using System.IO;
using UnityEngine;

public class NotebooksController {
    /// <summary>
    /// The notebook is the folder named by its code in the open book's folder.
    /// </summary>
    public static Notebook getNotebookByID(string code) {
        Notebook notebook = new Notebook();
        notebook.FolderLocation = Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje, code);
        return notebook;
    }
}
