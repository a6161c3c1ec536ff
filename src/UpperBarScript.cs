/*
 * Drives the top bar of the book view. It colours the unit buttons (minis) and labels (textos) to
 * show the selected unit, using a palette per age, and tints m1 to m6 and colorFondo to match.
 * touched and touchedIndex write GameState.Instance.ActiveUserUnit and move parent to the page.
 * Update polls that value every frame and recolours when it changes, so a change made elsewhere
 * also shows. The other methods open scenes, prefabs or external pages, chosen by age and
 * language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpperBarScript : MonoBehaviour
{
    public Image colorSuperior;
    public Image colorInferior;
    public Image colorFondo;

    public Image m1;
    public Image m2;
    public Image m3;
    public Image m4;
    public Image m5;
    public Image m6;
    public GameObject metronomoScreen;
    public GameObject botoneraInferior;
    public GameObject btnJuego;

	public GameObject marcosUno;
    public GameObject marcosDos;

    public GameObject initElement;
    public RawImage indexBtn;
    /// <summary>
    /// Labels indexed by unit number; entries 0 to 9 are used.
    /// </summary>
    public List<Text> textos;
    /// <summary>
    /// Buttons indexed by unit number; entries 0 to 10 are used, and 10 belongs to the index.
    /// </summary>
    public List<Image> minis;
    public Sprite sir1;
    public Sprite sir2;
    public Image help;
    /// <summary>
    /// Unit last seen by Update. It starts at 0, so Update recolours on the first frame only when
    /// the stored unit is not 0.
    /// </summary>
    private int activeunit;

    public PanelFade fadeController;

    public MainViewScript parent;
    /// <summary>
    /// Once true, every desselect applies the demo dimming again.
    /// </summary>
    public bool isDemo;
    /// <summary>
    /// Never read here.
    /// </summary>
    private bool metronomeActive;


	// Use this for initialization
	void Start ()
    {
        // Ages other than 1 and 2 keep the help sprite and frame objects as set in the scene.
        switch (GameState.Instance.ActiveUserAge)
        {
            case 1:
                help.sprite = sir1;
				marcosUno.SetActive(false);
                marcosDos.SetActive(false);
                break;
            case 2:
                help.sprite = sir2;
				marcosUno.SetActive(true);
                marcosDos.SetActive(true);
                break;
        }
		// Colours initElement for the current unit, which also resets every other button first.
		checkColor(initElement);

		// Runs after checkColor, so button 0 takes the background colour that checkColor just set.
		minis[0].color = colorFondo.color;
        if (GameState.Instance.ActiveUserAge > 1)
        {
            // Ages above 1 hide the buttons for units 7 to 9.
            for (int i = 7; i < 10; i++)
            {
                minis[i].gameObject.SetActive(false);    
            }
            
        }
	}

    public void IsDemoVersion()
    {
        isDemo = true;
        // Units 2 to 9 are drawn half transparent and their Button components are turned off;
        // units 0 and 1 stay usable.
        for (int i = 2; i < 10; i++)
        {
			minis[i].color = new Color(1, 1, 1, 0.5f);
            minis[i].gameObject.GetComponent<Button>().enabled = false;
        }

        for (int i = 2; i < 10; i++){
            textos[i].color = new Color(1, 1, 1, 0.5f);         
        }
    }

    public void goMetronomo(){

        // A time of 0 makes the metronome screen full size at once, with no animation.
        iTween.ScaleTo(metronomoScreen.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0f));
       
    }


	// Update is called once per frame
	void Update ()
    {
        
        if (activeunit != GameState.Instance.ActiveUserUnit)
        {
            activeunit = GameState.Instance.ActiveUserUnit;
            // The game button shows only for units above 0, so it is hidden for unit 0 and for the
            // index (-1).
            if(activeunit > 0){
                btnJuego.SetActive(true);
            } else {
                btnJuego.SetActive(false);
            }
            // The index state is coloured by touchedIndex, so Update stops here after storing the
            // value.
            if (activeunit == -1){
                return;
            }
			desselect();

            // Same palettes as checkColor. For example, age 1 unit 3 gives (181, 0, 89)/255. For
            // ages above 1, units 7 to 9 have no case, so their button keeps the beige from
            // desselect.
            if (GameState.Instance.ActiveUserAge == 1)
            {
                switch (GameState.Instance.ActiveUserUnit)
                {
                    case -1: minis[activeunit].color = new Color(169f / 255f, 166f / 255f, 147f / 255f, 1); break;
                    case 0: minis[activeunit].color = new Color(240f / 255f, 146f / 255f, 38f / 255f, 1); break;
                    case 1: minis[activeunit].color = new Color(43f / 255f, 128f / 255f, 164f / 255f, 1); break;
                    case 2: minis[activeunit].color = new Color(203f / 255f, 177f / 255f, 37f / 255f, 1); break;
                    case 3: minis[activeunit].color = new Color(181f / 255f, 0f, 89f / 255f, 1); break;
                    case 4: minis[activeunit].color = new Color(212f / 255f, 151f / 255f, 126f / 255f, 1); break;
                    case 5: minis[activeunit].color = new Color(198f / 255f, 148f / 255f, 27f / 255f, 1); break;
                    case 6: minis[activeunit].color = new Color(147f / 255f, 123f / 255f, 156f / 255f, 1); break;
                    case 7: minis[activeunit].color = new Color(154f / 255f, 27f / 255f, 47f / 255f, 1); break;
                    case 8: minis[activeunit].color = new Color(147f / 255f, 130f / 255f, 30f / 255f, 1); break;
                    case 9: minis[activeunit].color = new Color(199f / 255f, 191f / 255f, 175f / 255f, 1); break;
                }
            }
            else
            {
                switch (GameState.Instance.ActiveUserUnit)
                {
                    case -1: minis[activeunit].color = new Color(169f / 255f, 166f / 255f, 147f / 255f, 1); break;
                    case 0: minis[activeunit].color = new Color(156f / 255f, 181f / 255f, 201f / 255f, 1); break;
                    case 1: minis[activeunit].color = new Color(156f / 255f, 181f / 255f, 201f / 255f, 1); break;
                    case 2: minis[activeunit].color = new Color(247f / 255f, 184f / 255f, 133f / 255f, 1); break;
                    case 3: minis[activeunit].color = new Color(117f / 255f, 183f / 255f, 173f / 255f, 1); break;
                    case 4: minis[activeunit].color = new Color(208f / 255f, 196f / 255f, 112f / 255f, 1); break;
                    case 5: minis[activeunit].color = new Color(103f / 255f, 84f / 255f, 166f / 255f, 1); break;
                    case 6: minis[activeunit].color = new Color(53f / 255f, 146f / 255f, 66f / 255f, 1); break;
                }
            }


            textos[activeunit].color = new Color(1, 1, 1, 1);
            // Chained assignment: all six bar images and colorFondo take the selected button's
            // colour.
            m1.color = m2.color = m3.color = m4.color = m5.color = m6.color = colorFondo.color = minis[activeunit].color;
            textos[activeunit].color = new Color(1, 1, 1, 1);
        }
	}

	/// <summary>
	/// Resets every label to 30% black, every button to beige (241, 236, 210) and the index button
	/// to dim, then applies the demo dimming again if needed.
	/// </summary>
	public void desselect(){
		foreach (Text tx in textos)
        {
			tx.color = new Color(0, 0, 0, 0.3f);
        }

		foreach (Image mn in minis){
			mn.color = new Color (241f/255f, 236f/255f, 210f/255f, 1);
		}

		indexBtn.color = new Color(0, 0, 0, 0.3f);

        if(isDemo){
            IsDemoVersion();
        }
	}

	public void touched(GameObject tocado)
    {
		// The label "P" selects unit 0 and "A" selects unit 9. Any other label is read as a number
		// after its spaces are removed, so "3 " gives 3 and a non-numeric label throws.
		if (tocado.GetComponentInChildren<Text>().text.Equals("P"))
        {
			GameState.Instance.ActiveUserUnit = 0;
		}
		else if (tocado.GetComponentInChildren<Text>().text.Equals("A"))
        {
			GameState.Instance.ActiveUserUnit =  9;
		}
		else
        {
            GameState.Instance.ActiveUserUnit = int.Parse(tocado.GetComponentInChildren<Text>().text.Replace(" ", ""));    
		}
		// The unit must be stored first, because checkColor picks the colour from
		// GameState.Instance.ActiveUserUnit.
		checkColor(tocado);
	
        IndexesScript iScript = new IndexesScript();
		// The page for the unit is stored in GameState before parent navigates to it.
		GameState.Instance.CurrentPageBookSelected = iScript.getPageForUnit(GameState.Instance.ActiveUserUnit);
		parent.goToPage(GameState.Instance.CurrentPageBookSelected);

	}

	/// <summary>
	/// Clears all highlights, then gives tocado the palette colour for the current unit and age,
	/// and copies it to the bars. The label highlight uses the activeunit field, which Update
	/// refreshes from GameState on the next frame; when that field is -1, the index button is lit.
	/// </summary>
	private void checkColor(GameObject tocado)
    {
		desselect();

        if (GameState.Instance.ActiveUserAge == 1)
        {
            switch (GameState.Instance.ActiveUserUnit)
            {
                case -1: tocado.GetComponent<Image>().color = new Color(169f / 255f, 166f / 255f, 147f / 255f, 1); break;
                case 0: tocado.GetComponent<Image>().color = new Color(240f / 255f, 146f / 255f, 38f / 255f, 1); break;
                case 1: tocado.GetComponent<Image>().color = new Color(43f / 255f, 128f / 255f, 164f / 255f, 1); break;
                case 2: tocado.GetComponent<Image>().color = new Color(203f / 255f, 177f / 255f, 37f / 255f, 1); break;
                case 3: tocado.GetComponent<Image>().color = new Color(181f / 255f, 0f, 89f / 255f, 1); break;
                case 4: tocado.GetComponent<Image>().color = new Color(212f / 255f, 151f / 255f, 126f / 255f, 1); break;
                case 5: tocado.GetComponent<Image>().color = new Color(198f / 255f, 148f / 255f, 27f / 255f, 1); break;
                case 6: tocado.GetComponent<Image>().color = new Color(147f / 255f, 123f / 255f, 156f / 255f, 1); break;
                case 7: tocado.GetComponent<Image>().color = new Color(154f / 255f, 27f / 255f, 47f / 255f, 1); break;
                case 8: tocado.GetComponent<Image>().color = new Color(147f / 255f, 130f / 255f, 30f / 255f, 1); break;
                case 9: tocado.GetComponent<Image>().color = new Color(199f / 255f, 191f / 255f, 175f / 255f, 1); break;
            }
        }
        else
        {
            switch (GameState.Instance.ActiveUserUnit)
            {
                case -1: tocado.GetComponent<Image>().color = new Color(169f / 255f, 166f / 255f, 147f / 255f, 1); break;
                case 0: tocado.GetComponent<Image>().color = new Color(156f / 255f, 181f / 255f, 201f / 255f, 1); break;
                case 1: tocado.GetComponent<Image>().color = new Color(156f / 255f, 181f / 255f, 201f / 255f, 1); break;
                case 2: tocado.GetComponent<Image>().color = new Color(247f / 255f, 184f / 255f, 133f / 255f, 1); break;
                case 3: tocado.GetComponent<Image>().color = new Color(117f / 255f, 183f / 255f, 173f / 255f, 1); break;
                case 4: tocado.GetComponent<Image>().color = new Color(208f / 255f, 196f / 255f, 112f / 255f, 1); break;
                case 5: tocado.GetComponent<Image>().color = new Color(103f / 255f, 84f / 255f, 166f / 255f, 1); break;
                case 6: tocado.GetComponent<Image>().color = new Color(53f / 255f, 146f / 255f, 66f / 255f, 1); break;
        }
            

        }

		m1.color = m2.color = m3.color = m4.color = m5.color = m6.color = colorFondo.color = tocado.GetComponent<Image> ().color;
		if (activeunit != -1)
        {
			textos [activeunit].color = new Color (1, 1, 1, 1);
		}
        else
        {
			indexBtn.color = new Color(1, 1, 1, 1);
		}
	}

	public void touchedIndex(GameObject tocado){
		// Hides the lower button bar while the index is shown.
		botoneraInferior.SetActive(false);
		Debug.Log ("Tocado index ");
		desselect ();
		// Setting both GameState and the field to -1 keeps Update from seeing a change and
		// recolouring.
		GameState.Instance.ActiveUserUnit = -1;
		activeunit = -1;
		// Button 10 takes the current background colour before checkColor changes it.
		minis[10].color = colorFondo.color;
		indexBtn.color = new Color(1, 1, 1, 1);
		// With the unit at -1, checkColor paints tocado grey (169, 166, 147) and lights indexBtn.
		checkColor (tocado);
        parent.goToIndex();

	}

	public void goToWeb(){
		Application.OpenURL ("https://www.zalridor.com/lantatra/");
	}

	public void goBack(){
        // The scene change runs through the fade controller's coroutine.
        StartCoroutine(fadeController.goToScene("AgeSelectorScene"));
	}


    public void goPentagrama()
    {
        // Loads at once and adds to the current scenes.
        SceneManager.LoadScene("PentagramaScene", LoadSceneMode.Additive);
    }

	public void goInteractivas(){

        // Age 1 opens "JuegoNotas"; every other age opens "JuegoTest".
        if (GameState.Instance.ActiveUserAge == 1)
        {
            SceneManager.LoadSceneAsync("JuegoNotas", LoadSceneMode.Additive);
        }
        else
        {
            SceneManager.LoadSceneAsync("JuegoTest", LoadSceneMode.Additive);
        }
	}

    public void goToIndex(){
        // The index page is fixed at page 2.
        GameState.Instance.CurrentPageBookSelected = 2;
        parent.goToPage(GameState.Instance.CurrentPageBookSelected);
    }

    public void goTeoria(){
        // The default is the age 1 "cst" page. A language containing "VAL" gets the "vlc" page
        // unless it also contains "ES", in which case it gets "cst". "VAL" is checked before "EN",
        // so "VAL_EN" gets "vlc". Any other language gets the default.
        string url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_sir_1/cst/index.html";
        if (GameState.Instance.ActiveUserAge == 1)
        {
            if (GameState.Instance.ActiveUserLanguaje.Contains("VAL"))
            {
                url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_sir_1/vlc/index.html";
                if (GameState.Instance.ActiveUserLanguaje.Contains("ES"))
                {
                    url="https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_sir_1/cst/index.html";
                }
            }
            else if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
            {
                url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_eng_1/cst/index.html";
            }
            else
            {
                url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_sir_1/cst/index.html";
            }
        }
        else
        {
            // Ages above 1 use the same language rules with their own set of pages.
            if (GameState.Instance.ActiveUserLanguaje.Contains("VAL"))
            {
                url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_casval_lantatra2/vlc/index.html";
                if (GameState.Instance.ActiveUserLanguaje.Contains("ES"))
                {
                    url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_casval_lantatra2/cst/index.html";
                }
            }
            else if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
            {
                url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_ingles_lantatra2/cst/index.html";
            }
            else
            {
                url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_casval_lantatra2/cst/index.html";
            }

        }
        
        url = url.Replace(" ", "%20");
        Application.OpenURL(url);
    }

    public void goLeyenda(){
        // Age 1 loads "Leyenda1" and every other age loads "Leyenda2". Each call creates a new
        // instance.
        if (GameState.Instance.ActiveUserAge == 1)
        {
            GameObject leyendaController = Instantiate(Resources.Load("Prefabs/Leyenda1", typeof(GameObject))) as GameObject;
            leyendaController.SetActive(true);
        }
        else
        {
            GameObject leyendaController = Instantiate(Resources.Load("Prefabs/Leyenda2", typeof(GameObject))) as GameObject;
            leyendaController.SetActive(true);
        }

      }
}
