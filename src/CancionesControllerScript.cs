/*
 * Builds the list of interactive activities for the active user. On Start it reads a JSON
 * exercises file from persistent storage, chosen by the user's age and language. It keeps the
 * entries under "canciones" whose "tipo" is "10" and creates one thumbnail per entry under
 * parentLayout, passing each its stored star score. One copy of lastElement follows the
 * thumbnails. The thumbnails are kept in miniaturas so that borrarProgreso can delete the user's
 * records and then tell each thumbnail to update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class CancionesControllerScript : MonoBehaviour
{
    public GameObject m_ThumbnailItemPrefab;
    public GameObject parentLayout;
    public GameObject lastElement;
    public Text titleTxt;
    public Text btnReiniciar;

    /// <summary>
    /// Entries from the JSON whose "tipo" is "10", in the order they were read; filled only by
    /// Start.
    /// </summary>
    private List<IDictionary> listaCanciones;
    /// <summary>
    /// Thumbnail objects created by Start; borrarProgreso walks this list, so it is empty if the
    /// file was missing.
    /// </summary>
    private List<GameObject> miniaturas;

    // Use this for initialization
    void Start ()
    {
        GameState.Instance.FromPopUp = false;
        listaCanciones = new List<IDictionary>();
        miniaturas = new List<GameObject>(); 
        titleTxt.text = Utilities.getLocalizedMessage("actividadesInteractivas");
        btnReiniciar.text = Utilities.getLocalizedMessage("btnReiniciar");
        DBManager dBManager = new DBManager();
        // The folder is "<age>_<language>", so age 2 with language "ES" reads
        // "<persistentDataPath>/2_ES/ejercicios.json".
        string filePath = Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/ejercicios.json");
        if (File.Exists(filePath))
        {
            IDictionary jsonFile = (IDictionary)MiniJSON.Json.Deserialize(File.ReadAllText(filePath));
            IDictionary canciones = (IDictionary)jsonFile["canciones"];
            foreach (string ficha in canciones.Keys)
            {
                Debug.Log("cancion: " + ((IDictionary)canciones[ficha])["tipo"]);
                // Equals compares the boxed value, so only a string "10" matches; any other "tipo"
                // value is skipped.
                if(((IDictionary)canciones[ficha])["tipo"].Equals("10")){
                    listaCanciones.Add((IDictionary)canciones[ficha]);
                }
            }

            for (int i = 0; i < listaCanciones.Count; i++)
            {                 
                CancipnPlaceholderScript thumbnailItem = null;
                IDictionary item = listaCanciones[i];
                // Every entry in listaCanciones already passed the same test, so this branch runs
                // for each one.
                if (item["tipo"].Equals("10"))
                {
                    thumbnailItem = Instantiate(m_ThumbnailItemPrefab.gameObject).GetComponent<CancipnPlaceholderScript>();
                    thumbnailItem.transform.SetParent(parentLayout.transform, false);
                    thumbnailItem.gameObject.SetActive(true);                
                    // The notebook code is the part of "ficha" before the first 'F': for "12F3"
                    // the score is looked up with "12" and "12F3", and its Stars count goes to the
                    // thumbnail.
                    thumbnailItem.update(item, dBManager.getScore(((string)item["ficha"]).Split('F')[0],item["ficha"].ToString()).Stars);
                    miniaturas.Add(thumbnailItem.gameObject);
                }
              
            }
            // Created after the loop so that it is the last child of parentLayout.
            GameObject lastEl = Instantiate(lastElement.gameObject);
            lastEl.transform.SetParent(parentLayout.transform, false);
            lastEl.gameObject.SetActive(true);
        }
        else
        {
            // Nothing is created on this path, and borrarProgreso then has no thumbnails to
            // update.
            Debug.LogError("Cannot find file!");
        }
    }

    public void borrarProgreso(){
        Debug.Log("Borrar progreso");
        DBManager dBManager = new DBManager();
        // Records are deleted before the thumbnails are told to update.
        dBManager.deleteREcordsUser();
        foreach(GameObject go in miniaturas){
            go.GetComponent<CancipnPlaceholderScript>().updateAfterModify();    
        }
    }

    public void goBack(){
        GameState.Instance.FromPopUp = false;
        // Unloads only this scene by name; any other loaded scene stays.
        SceneManager.UnloadScene("ActividadesInteractivasScene");
    }
}
