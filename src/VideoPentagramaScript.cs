/*
 * Runs a score-video activity from the shared game data. Start styles the text by user age, then
 * loadData, one frame later, fills the title and background and builds one tab per track. With a
 * single track its tab is hidden and the song loads directly; otherwise the first tab is selected.
 * loadSong stores the video path and fits the track's still image, and tooglePlay plays that video
 * full screen. Closing shrinks the panel before unloading the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using UnityEngine.SceneManagement;

public class VideoPentagramaScript : MonoBehaviour {

    /// <summary>
    /// Seconds for every iTween scale; closeActivity waits this plus 0.2.
    /// </summary>
    private float tiempoMov = 0.5f;
    public Text tituloCancion;
    public Text subTitulo;
    public RawImage fondoImagen;
    public RawImage imgVideo;
    public RawImage placeholder;
    public Image batonPlay;
    public Image fondoTextura;
    public Image miniatura;
    public Image cartela;
    public GameObject audioTool;
    public GameObject pestanyaEfecto;
    public GameObject pestanyaPrefab;
    public GameObject videoTam;

    public Sprite btnPause;
    public Sprite btnPlay;
    public Sprite indicadorS2;
    public Sprite cartelaS2;

    public Sprite ampliar;
    public Sprite reducir;

    public RawImage pestanyaImagen;


    public Sprite img1;
    public Sprite img2;
    public Image tipo;

    public Button btnSize;

    public Slider posicionSlider;
    public AudioSource audio;

    /// <summary>
    /// playAsync clears this after 1.05 s.
    /// </summary>
    public bool block;

    private List<PestanyaVideoPentagramaScript> pestanyas;

    // Use this for initialization
    void Start () {

        audioTool.SetActive(false);

        //Iniciar pestanya Efecto aumentar
        pestanyaEfecto.transform.localScale = new Vector3(0, 0, 0);

        pestanyaImagen.color = IndexesScript.getPenstanyaColor();

        // Below age 2 the text is olive and the type icon is img1; otherwise the text is white and
        // the icon is img2.
        if (GameState.Instance.ActiveUserAge < 2)
        {
            tituloCancion.color = subTitulo.color = new Color(0.4f, 0.42352942f, 0);
            tipo.sprite = img1;
        }
        else
        {
            subTitulo.color = tituloCancion.color = Color.white;
            tipo.sprite = img2;
        }
        StartCoroutine(loadData(GameState.Instance.GameData));
    }


    public void toogleSize()
    {
        // Threshold 0.6: at full size 1 it shrinks to 0.5; at 0.6 or below, such as 0.55
        // mid-shrink, it grows back to 1.
        if (videoTam.transform.localScale.x > 0.6f)
        {
            iTween.ScaleTo(videoTam, iTween.Hash("x", 0.5f, "y", 0.5f, "time", tiempoMov));
            btnSize.image.sprite = ampliar;
        }else
        {
            btnSize.image.sprite = reducir;
            iTween.ScaleTo(videoTam, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        }
        
    }

    public IEnumerator loadData(IDictionary gameData)
    {
        // The opening yield defers all setup by a frame; until then pestanyas is null.
        yield return 0;
        imgVideo.gameObject.SetActive(false);
        pestanyas = new List<PestanyaVideoPentagramaScript>();

        tituloCancion.text = (string)gameData["titulo"];
        subTitulo.text = (string)gameData["subTitulo"];

        //cargar fondo
        string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + (string)gameData["fondo"];
        Texture2D tex = null;
        // A missing file leaves the background unchanged; otherwise it takes the image's own size.
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
            fondoImagen.texture = tex;
            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width, tex.height);
        }

        // Paths are persistentDataPath/<age>_<language>/ plus the dictionary value; fondos is read
        // with the same key, pairing each track with its image.
        foreach (string key in ((IDictionary)gameData["pistas"]).Keys)
        {
            string pistasPath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["pistas"])[key];
            string fondosPath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["fondos"])[key];

            // The clone copies the template's active state, hence SetActive(true); SetParent with
            // false keeps its local layout.
            PestanyaVideoPentagramaScript pes = GameObject.Instantiate(pestanyaPrefab.gameObject).GetComponent<PestanyaVideoPentagramaScript>();
            pes.transform.SetParent(pestanyaPrefab.transform.parent, false);
            pes.gameObject.SetActive(true);

            pes.tituloPestanya.text = key;
            pes.urlVideo = pistasPath;
            pes.urlImage = fondosPath;

            pestanyas.Add(pes);
        }

        // With one track its tab is hidden and loadSong runs directly, skipping tab highlighting;
        // with none, pestanyas[0] throws. Otherwise the first tab in key order is selected.
        if (pestanyas.Count < 2)
        {
            pestanyas[0].gameObject.SetActive(false);
            StartCoroutine(loadSong(pestanyas[0].urlVideo, pestanyas[0].urlImage));

        }else
        {
            pestanyas[0].loadThisSong();
        }
        

        // Grows the panel from the zero scale set in Start.
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1.0f, "y", 1.0f, "time", tiempoMov));
    }

    public void desselec()
    {
        foreach (PestanyaVideoPentagramaScript pestanya in pestanyas)
        {
            pestanya.desselect();
        }

    }

    /// <summary>
    /// Set on pointer down; slider() here leaves it set.
    /// </summary>
    bool dragging = false;
    public void downCursor()
    {
        dragging = true;
    }

    public void slider()
    {
    }

    public void time()
    {
    }

    /// <summary>
    /// Shows the still image with the play sprite, keeps url for tooglePlay, and reveals the audio
    /// tool.
    /// </summary>
    public IEnumerator loadSong(string url, string urlImage)
    {
        imgVideo.gameObject.SetActive(false);
        placeholder.gameObject.SetActive(true);
        batonPlay.sprite = btnPlay;

        urlVideoTableta = url;

        loadImage(urlImage);

        audioTool.SetActive(true);

        yield return 0;
    }


    string urlVideoTableta;
    public void tooglePlay()
    {
        // Needs a path from loadSong; every ogv in it becomes mp4, so pista.ogv plays as
        // pista.mp4.
        Handheld.PlayFullScreenMovie("file:///" + urlVideoTableta.Replace("ogv", "mp4"), Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
    }

    IEnumerator playAsync()
    {
        yield return new WaitForSeconds(1.05f);
        block = false;
    }

    public void revButton()
    {
        // Rewinds the slider and returns to the still image.
        posicionSlider.value = 0;
        imgVideo.gameObject.SetActive(false);
        placeholder.gameObject.SetActive(true);
        batonPlay.sprite = btnPlay;
    }

    public void closeActivityLineat()
    {
        StartCoroutine(closeActivity());
    }

    private IEnumerator closeActivity()
    {

        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));
        // The 0.7 s wait lets the 0.5 s shrink finish before the async unload.
        yield return new WaitForSeconds(tiempoMov + 0.2f);
        SceneManager.UnloadSceneAsync("VideoPentagramaScene");

    }
    /// <summary>
    /// Fits a still image uniformly in 1972x900; a missing file leaves the placeholder unchanged.
    /// </summary>
    public void loadImage(string filePath)
    {
        Texture2D tex = null;

        //Cargar imagen
        if (File.Exists(filePath))
        {

            byte[] fileData = File.ReadAllBytes(filePath);
            // LoadImage resizes the 0x0 texture to the image's size.
            tex = new Texture2D(0, 0);

            tex.LoadImage(fileData);
            placeholder.texture = tex;

            Vector2 canvasCanvasSize = new Vector2(1972, 900);

            Vector2 scaleFinal;
            // The smaller ratio wins so both sides fit: 1920x1080 gives about 1.027 and 0.833, so
            // it shows at about 1600x900.
            if ((canvasCanvasSize.x / placeholder.texture.width) < (canvasCanvasSize.y / placeholder.texture.height))
            {
                scaleFinal = new Vector2((canvasCanvasSize.x / placeholder.texture.width), (canvasCanvasSize.x / placeholder.texture.width));
                Debug.Log("scaleFinal 1: " + scaleFinal.x + "," + scaleFinal.x);
            }
            else
            {

                scaleFinal = new Vector2((canvasCanvasSize.y / placeholder.texture.height), (canvasCanvasSize.y / placeholder.texture.height));
                Debug.Log("scaleFinal 2: " + scaleFinal.y + "," + scaleFinal.y);

            }
            RectTransform rt = placeholder.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(placeholder.texture.width, placeholder.texture.height);
            rt.localScale = new Vector3(scaleFinal.x, scaleFinal.y, 1);

            RectTransform rt2 = imgVideo.GetComponent<RectTransform>();
            rt2.sizeDelta = new Vector2(placeholder.texture.width, placeholder.texture.height);
            // Both components of scaleFinal are equal, so the video matches the placeholder's
            // fitted size.
            rt2.localScale = new Vector3(scaleFinal.x, scaleFinal.x, 1);
        }
    }
}
