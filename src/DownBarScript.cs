/*
 * Sets up a bottom toolbar's look when the scene starts, keyed on the active user's age level from
 * GameState. Start picks one sprite per button from lists indexed by age minus one, sizes each
 * image to its sprite, fills the button labels from localized message keys and writes the title
 * text. It then tints the title and circle images for ages 1 and 2 and copies the title tint onto
 * both index images. Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DownBarScript : MonoBehaviour
{
    public Text titPreludi, indexTxt, pintarTxt, metronomoTxt, juegoTxt,
    retrocederTxt, zoomTxt, zoomInTxt, avanzarTxt, teoriaTxt;

    /// <summary>
    /// Every sprite list is read at index ActiveUserAge - 1, so each needs an entry for every age
    /// used: age 1 reads element 0, age 3 reads element 2.
    /// </summary>
    public List<Sprite> infos;
    public List<Sprite> pintar;
    public List<Sprite> metronomo;
    public List<Sprite> juego;
    public List<Sprite> retroceso;
    public List<Sprite> zoom1;
    public List<Sprite> zoom2;
    public List<Sprite> avance;
    public List<Sprite> metronomoOff;
    public List<Sprite> metronomoOn;
    public List<Sprite> teoria;

    /// <summary>
    /// These images are recolored together in the age switch in Start.
    /// </summary>
    public List<Image> circulos;
    public Image titutloImage;
    public Image infoImg;
    public Image pintarImg;
    public Image metronomoImg;
    public Image juegoImg;
    public Image retocesoImg;
    public Image zoom;
    public Image zoomout;
    public Image avanceImg;
    public Image metronomoOffImg;
    public Image metronomoOnImg;
    public Image teoriaImg;
    public RawImage index1;
    public RawImage index2;

    // Start is called before the first frame update
    void Start()
    {
        infoImg.sprite = infos[GameState.Instance.ActiveUserAge - 1];
        // SetNativeSize resizes the image's RectTransform to the chosen sprite's pixel size, so
        // sprites for different ages may differ in size.
        infoImg.SetNativeSize();
        pintarImg.sprite = pintar[GameState.Instance.ActiveUserAge - 1];
        pintarImg.SetNativeSize();
        metronomoImg.sprite = metronomo[GameState.Instance.ActiveUserAge - 1];
        metronomoImg.SetNativeSize();
        juegoImg.sprite = juego[GameState.Instance.ActiveUserAge - 1];
        juegoImg.SetNativeSize();
        retocesoImg.sprite = retroceso[GameState.Instance.ActiveUserAge - 1];
        retocesoImg.SetNativeSize();
        zoom.sprite = zoom1[GameState.Instance.ActiveUserAge - 1];
        zoom.SetNativeSize();
        zoomout.sprite = zoom2[GameState.Instance.ActiveUserAge - 1];
        zoomout.SetNativeSize();
        avanceImg.sprite = avance[GameState.Instance.ActiveUserAge - 1];
        avanceImg.SetNativeSize();
        teoriaImg.sprite = teoria[GameState.Instance.ActiveUserAge - 1];
        teoriaImg.SetNativeSize();
        metronomoOffImg.sprite = metronomoOff[GameState.Instance.ActiveUserAge - 1];
        metronomoOnImg.sprite = metronomoOn[GameState.Instance.ActiveUserAge - 1];
        metronomoOffImg.SetNativeSize();
        metronomoOnImg.SetNativeSize();

        indexTxt.text = Utilities.getLocalizedMessage("indexTxt");
        pintarTxt.text = Utilities.getLocalizedMessage("pintarTxt");
        metronomoTxt.text = Utilities.getLocalizedMessage("metronomoTxt3");
        juegoTxt.text = Utilities.getLocalizedMessage("juegoTxt3");
        retrocederTxt.text = Utilities.getLocalizedMessage("retrocederTxt");
        // A chained assignment puts the same localized string into both zoom labels.
        zoomInTxt.text = zoomTxt.text = Utilities.getLocalizedMessage("zoomTxt");
        avanzarTxt.text = Utilities.getLocalizedMessage("avanzarTxt");
        teoriaTxt.text = Utilities.getLocalizedMessage("teoriaTxt");

        // Contains is a substring test, so any language value containing "ES" takes this branch.
        if(GameState.Instance.ActiveUserLanguaje.Contains("ES"))
        {
            // For level 2 this reads "Lantatra 2".
            titPreludi.text = ("Lantatra " + GameState.Instance.ActiveUserAge);

        }
        else
        {
            titPreludi.text = ("Lantatra " + GameState.Instance.ActiveUserAge);

        }

        switch (GameState.Instance.ActiveUserAge)
        {
            case 1:
                // Channels are divided by 255 because Color takes values from 0 to 1, so 240
                // becomes about 0.94.
                titutloImage.color = new Color(240.0f / 255.0f, 146.0f / 255.0f, 38.0f / 255.0f, 1.0f);
                foreach (Image nImagen in circulos)
                {
                    // At age 1 the circles become black at 30% opacity.
                    nImagen.color = new Color(0, 0, 0, 0.3f);
                }
                break;
            case 2:
                titutloImage.color = new Color(76.0f / 255.0f, 74.0f / 255.0f, 90.0f / 255.0f, 1.0f);
                foreach (Image nImagen in circulos)
                {
                    nImagen.color = new Color(124.0f/255.0f, 202.0f/255.0f, 200.0f/255.0f, 1.0f);
                }
                break;
            // For any other age, the title and circle colors stay as set in the editor.
            default:
                break;
        }

        // This runs after the switch so both index images match the title's final tint, whatever
        // the age.
        index1.color = index2.color = titutloImage.color;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
