/*
 * Runs a karaoke activity from the shared game data. Start styles the text by user age, then
 * loadData fills the title and background, builds one tab per track and selects the first. A tab
 * selection calls loadSong, which stores the video path, fits that track's still image and shows
 * the audio tool. tooglePlay then plays the stored video full screen. Closing shrinks the panel
 * and unloads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using UnityEngine.SceneManagement;

public class VideoKaraokeScript : MonoBehaviour {

    /// <summary>
    /// Seconds for every iTween scale here; closeActivity waits this plus 0.2.
    /// </summary>
    private float tiempoMov = 0.5f;
    public Text tituloCancion;
    public Text subTitulo;
    public RawImage fondoImagen;
    public RawImage imgVideo;
    public RawImage placeholder;
    public RawImage pestanya;
    public Image batonPlay;
    public GameObject audioTool;
    public GameObject pestanyaEfecto;
    public GameObject pestanyaPrefab;
    public GameObject videoTam;
    public Sprite btnPause;
    public Sprite btnPlay;

    public Sprite ampliar;
    public Sprite reducir;
    public Button btnSize;

    public Slider posicionSlider;
    public AudioSource audio;


    private int type;
    private List<PestanyaVideoKaraokeScript> pestanyas;

    public Sprite img1;
    public Sprite img2;
    public Image tipo;

    /// <summary>
    /// While true, tabs ignore selection; playAsync clears it after 1.05 s.
    /// </summary>
    public bool block;

    // Use this for initialization
    void Start () {

        audioTool.SetActive(false);

        //Iniciar pestanya Efecto aumentar
        pestanyaEfecto.transform.localScale = new Vector3(0, 0, 0);

        pestanya.color = IndexesScript.getPenstanyaColor();

        // Below age 2 the text is olive and the type icon is img1; otherwise the text is white and
        // the icon is img2.
        if (GameState.Instance.ActiveUserAge < 2)
        {
            tituloCancion.color = subTitulo.color = new Color(0.4f,0.42352942f,0);
            tipo.sprite = img1;
        }
        else
        {
            subTitulo.color = tituloCancion.color = Color.white;
            tipo.sprite = img2;
        }

        // loadData has no yield before its end, so all tabs exist once Start returns.
        StartCoroutine(loadData(GameState.Instance.GameData));
    }
 

    public void toogleSize()
    {
        // At full size 1 it shrinks to 0.5; at 0.9 or below, even mid-tween such as 0.7, it grows
        // back to 1.
        if(videoTam.transform.localScale.x > 0.9f){
            iTween.ScaleTo(videoTam, iTween.Hash("x", 0.5f, "y", 0.5f, "time", tiempoMov));
            btnSize.image.sprite = ampliar;
        }else{
            btnSize.image.sprite = reducir;
            iTween.ScaleTo(videoTam, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        }
    }

    public IEnumerator loadData(IDictionary gameData)
    {
        imgVideo.gameObject.SetActive(false);
        pestanyas = new List<PestanyaVideoKaraokeScript>();

        tituloCancion.text = (string)gameData["titulo"];
        subTitulo.text = (string)gameData["subTitulo"];

        //cargar fondo
        string filePath = Application.persistentDataPath + "/"+ GameState.Instance.ActiveUserAge + "_"+ GameState.Instance.ActiveUserLanguaje + "/" + (string)gameData["fondo"];
        Texture2D tex = null;
        // A missing file leaves the background unchanged; the size 1972x419 is fixed whatever the
        // image.
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
            fondoImagen.texture = tex;
            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(1972, 419);
        }


        // Throws FormatException unless tipo is an integer string.
        type = int.Parse((string)gameData["tipo"]);


            // Paths are persistentDataPath/<age>_<language>/ plus the dictionary value; fondos is
            // read with the same key, pairing each track with its image.
            foreach (string key in ((IDictionary)gameData["pistas"]).Keys)
            {
                string pistasPath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["pistas"])[key];
                string fondosPath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["fondos"])[key];

                // The clone copies the template's active state, hence SetActive(true); SetParent
                // with false keeps its local layout.
                PestanyaVideoKaraokeScript pes = GameObject.Instantiate(pestanyaPrefab.gameObject).GetComponent<PestanyaVideoKaraokeScript>();
                pes.transform.SetParent(pestanyaPrefab.transform.parent, false);
                pes.gameObject.SetActive(true);

                pes.tituloPestanya.text = key;
                pes.urlVideo = pistasPath;
                pes.urlImage = fondosPath;

                pestanyas.Add(pes);
            }
        

        // Selects the first tab in key order; an empty pistas makes this index throw.
        pestanyas[0].loadThisSong();

        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1.0f, "y", 1.0f, "time", tiempoMov));

        yield return 0;
    }

    /// <summary>
    /// pestanyas is null until loadData runs, so earlier calls throw.
    /// </summary>
    public void desselec()
    {
        foreach( PestanyaVideoKaraokeScript pestanya in pestanyas)
        {
            pestanya.desselect();
        }

    }

    bool dragging = false;
    public void downCursor()
    {
        dragging = true;
    }

    public void slider()
    {
        dragging = false;
    }

    public void time()
    {
    }

    
    /// <summary>
    /// Steps up to the yield run as soon as the coroutine starts; only the second SetActive waits a
    /// frame. url is kept for tooglePlay.
    /// </summary>
    public IEnumerator loadSong(string url,string urlImage)
    {
        imgVideo.gameObject.SetActive(false);
        placeholder.gameObject.SetActive(true);
        batonPlay.sprite = btnPlay;

        urlVideoTableta = url;

        loadImage(urlImage);

        audioTool.SetActive(true);

        yield return 0;

        audioTool.SetActive(true);


    }


    string urlVideoTableta;
    public void tooglePlay()
    {
        

        // Needs a path from loadSong; Replace changes every ogv in it, so pista.ogv becomes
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
        // The 0.7 s wait lets the 0.5 s shrink finish first.
        yield return new WaitForSeconds(tiempoMov + 0.2f);

        // A VideopentagramaMultiple object in the hierarchy switches which scene is unloaded.
        if (GameObject.Find("VideopentagramaMultiple") == null)
        {
            SceneManager.UnloadScene("VideoKaraokeScene");
            Debug.Log("VideoKaraokeScene");
        }
        else
        {
            SceneManager.UnloadScene("VideopentagramaMultipleScene");
            Debug.Log("VideopentagramaMultipleScene");

        }
    }

	/// <summary>
	/// Fits a still image uniformly in 1320x600 when a VideoKaraoke object exists, else in
	/// 1972x900; a missing file changes nothing.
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

            Vector2 canvasCanvasSize = new Vector2(1, 1);
            if (GameObject.Find("VideoKaraoke") != null)
            {
                canvasCanvasSize = new Vector2(1320, 600);
            }
            else
            {
                canvasCanvasSize = new Vector2(1972, 900);

            }

            Vector2 scaleFinal;
            // The smaller ratio wins so both sides fit: 1920x1080 in 1320x600 gives 0.6875 and
            // about 0.556, so it shows at about 1067x600.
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
