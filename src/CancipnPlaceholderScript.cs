using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Thumbnail of an interactive activity in the activities list: its title and saved stars; a tap
/// opens it as on the book's pages.
/// </summary>
public class CancipnPlaceholderScript : CancipnPaginasPlaceholderScript {
    public Text titulo;
    public List<GameObject> estrellas;
    private IDictionary item;

    public void update(IDictionary item, int stars) {
        this.item = item;
        update(item);
        titulo.text = (string)item["titulo"];
        for (int i = 0; i < estrellas.Count; i++) {
            estrellas[i].SetActive(i < stars);
        }
    }

    /// <summary>
    /// Reads the stars again, after the progress is reset.
    /// </summary>
    public void updateAfterModify() {
        DBManager dBManager = new DBManager();
        update(item, dBManager.getScore(((string)item["ficha"]).Split('F')[0], item["ficha"].ToString()).Stars);
    }
}
