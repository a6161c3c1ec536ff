/*
 * Fills a panel with an activity's title, subtitle and background, then scales it from zero to
 * full size; closing scales it back to zero and destroys it. The background is read from the open
 * book's folder, named age_edition, for example 2_VAL. loadData is an enumerator, so the caller
 * must run it as a coroutine.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel a book page opens: the activity's title and background image; it scales in on open and
/// scales out before it is destroyed.
/// </summary>
public class OrquestaScript : MonoBehaviour {
    public GameObject pestanyaEfecto;
    public Text tituloTxt, subTituloTxt;
    public RawImage fondoImagen;
    float tiempoMov = 0.5f;

    public IEnumerator loadData(IDictionary gameData) {
        pestanyaEfecto.transform.localScale = new Vector3(0, 0, 0);
        tituloTxt.text = (string)gameData["titulo"];
        subTituloTxt.text = (string)gameData["subTitulo"];

        //cargar fondo
        string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + (string)gameData["fondo"];
        // A missing background file leaves the image's current texture in place.
        if (File.Exists(filePath)) {
            // LoadImage replaces this 2x2 size with the picture's own size.
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(filePath));
            fondoImagen.texture = tex;
        }
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        yield return 0;
    }

    public void closeActivityLineat() {
        StartCoroutine(closeActivity());
    }

    IEnumerator closeActivity() {
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));
        // Waits out the 0.5 s tween plus 0.2 s, 0.7 s in all, so the panel has shrunk before it is
        // destroyed.
        yield return new WaitForSeconds(tiempoMov + 0.2f);
        Destroy(this.gameObject);
    }
}
