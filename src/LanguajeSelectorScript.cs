/*
 * Drives the language and version picker scene. Start reads the stored language code from the
 * shared game state to mark the matching button and pick the large image. Update keeps the back
 * button and title in step with whether a language has been chosen. Region taps toggle region
 * markers and switch between the two menus. Language buttons write a code to the game state, then
 * goBack saves it through the database manager and loads the age selector scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;


public class LanguajeSelectorScript : MonoBehaviour
{
    private string postPos = "";
    public GameObject atrasBtn;
    public GameObject imgGrande;
    public GameObject menu;
    public GameObject menuEsp;
    public List<GameObject> listaProvincias;
    public List<UnityEngine.UI.Image> listaBotones;
    public UnityEngine.UI.Text titulo;
    public UnityEngine.UI.Text tituloCartela;

    public Sprite spriteSelec;
    public Sprite spriteUnsel;
    public Sprite btnVal;
    public Sprite btnEsp;
    public Sprite btnEng;

    public Sprite prelucioIMG;
    public Sprite preludiIMG;

    public Sprite provinciaSel;
    public Sprite provinciaUnSel;

    public UnityEngine.UI.Image valenciano;
    public UnityEngine.UI.Image espanyol;
    public UnityEngine.UI.Image english;
    public UnityEngine.UI.Image english2;



    // Start is called before the first frame update
    void Start()
    {
        // Order matters: "ES_VAL" also contains "VAL", so it has to be tested first or the
        // Castilian choice would show as Valencian. A code matching none of these, such as
        // "ES_ES", leaves the buttons and image as set in the scene.
        if(GameState.Instance.ActiveUserLanguaje.Contains("ES_VAL")) {
            espanyol.sprite = btnEsp;
            imgGrande.GetComponent<Image>().sprite = prelucioIMG;
        } else if(GameState.Instance.ActiveUserLanguaje.Contains("VAL") ) {
            valenciano.sprite = btnVal;
            imgGrande.GetComponent<Image>().sprite = preludiIMG;
        } else if(GameState.Instance.ActiveUserLanguaje.Contains("EN")) {
            english2.sprite = english.sprite = btnEng;
        }

        // Resizes the image to its sprite's own pixel size, since the sprite may just have been
        // swapped.
        imgGrande.GetComponent<Image>().SetNativeSize();

        menu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While the stored code is exactly "undefined" there is nothing to go back to, so the back
        // button is hidden and the title is a fixed string instead of a localized message.
        if(GameState.Instance.ActiveUserLanguaje.Equals("undefined")) {
            atrasBtn.SetActive(false);
            titulo.text = "Escoge versión";
        } else {
            atrasBtn.SetActive(true);
            titulo.text = Utilities.getLocalizedMessage("Titulo_Escoje_Idioma");
        }
    }

    public void tocadaProvincia(GameObject tocado) {
        Debug.Log("tocadaProvincia");
        // Every region is reset to the unselected sprite before the tapped one is marked, so only
        // one region shows as selected. The Spanish menu then replaces the main one.
        foreach(UnityEngine.GameObject i in listaProvincias) {
            i.GetComponent<UnityEngine.UI.Image>().sprite = provinciaUnSel;
        }

        tocado.GetComponent<UnityEngine.UI.Image>().sprite = provinciaSel;

        menu.SetActive(false);
        menuEsp.SetActive(true);
    }


    /// <summary>
    /// Re-enables every region's image, then hides the tapped one and moves the large image onto
    /// its position, so the large image takes that region's place.
    /// </summary>
    public void tocadaProvinciaAndalucia(GameObject tocado) {
        Debug.Log("tocadaProvincia");
        foreach(UnityEngine.GameObject i in listaProvincias) {
            i.GetComponent<UnityEngine.UI.Image>().enabled = true;
        }

        tocado.GetComponent<UnityEngine.UI.Image>().enabled = false;
        imgGrande.transform.position = tocado.transform.position;
        imgGrande.SetActive(true);
        menu.SetActive(true);
        tituloCartela.text = "Tutti crescendo";

        menu.SetActive(true);
        menuEsp.SetActive(false);
    }

    public void espanyolSeleccionado() {
        GameState.Instance.ActiveUserLanguaje = "ES_ES";
        goBack();
    }

    public void tocadaValenciaProvincia(GameObject tocado) {
        Debug.Log("tocadaValenciaProvincia");
        postPos = "_VAL";
        foreach(UnityEngine.GameObject i in listaProvincias) {
            i.GetComponent<UnityEngine.UI.Image>().enabled = true;
        }

        menu.SetActive(true);
        menuEsp.SetActive(false);
        tocado.GetComponent<UnityEngine.UI.Image>().sprite = provinciaSel;
    }

    public void valBtn(UnityEngine.UI.Image tocado) {
        GameState.Instance.ActiveUserLanguaje = "VAL";
        imgGrande.GetComponent<Image>().sprite = preludiIMG;
        imgGrande.GetComponent<Image>().SetNativeSize();

        goBack();
    }

    public void castBtn(UnityEngine.UI.Image tocado) {
        GameState.Instance.ActiveUserLanguaje = "ES_VAL";
        imgGrande.GetComponent<Image>().sprite = prelucioIMG;
        imgGrande.GetComponent<Image>().SetNativeSize();

        goBack();
    }

    public void englBtn(UnityEngine.UI.Image tocado) {
        GameState.Instance.ActiveUserLanguaje = "EN";
        goBack();
    }

    /// <summary>
    /// Every language button calls this after writing its code, so the database update runs with
    /// the new code in the game state and before the scene is left.
    /// </summary>
    public void goBack() {
        DBManager dbm = new DBManager();
        dbm.updateLanguaje();

        SceneManager.LoadScene("AgeSelectorScene");
    }
}
