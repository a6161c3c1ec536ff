/*
 * One activity thumbnail. update stores the entry dictionary and picks an icon texture from its
 * "tipo" and the user's age. clickSong later branches on the same "tipo" to open the activity:
 * additive video scenes that receive the entry through GameState.GameData, prefabs whose loadData
 * coroutine is given the entry, an external page, or, for type 10, a workbook card that loadCard
 * opens by type. update must run before clickSong, because clickSong reads gameData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class CancipnPaginasPlaceholderScript : MonoBehaviour
{
    /// <summary>
    /// Texture lists are indexed by user age minus one, so each list needs an entry for every age
    /// that reaches this code.
    /// </summary>
    public RawImage tipoActividad;
    public List<Texture> tip1;
    public List<Texture> tip2;
    public List<Texture> tip3;
    public List<Texture> tip4;
    public List<Texture> tip5;
    public List<Texture> tip7;
    public List<Texture> tip8;
    public List<Texture> tip9;
    public List<Texture> tip10;
    /// <summary>
    /// Entry dictionary set by update; clickSong needs it to be set.
    /// </summary>
    private IDictionary gameData;
	/// <summary>
	/// Card picked by clickSong for type 10 and read by loadCard after a delay.
	/// </summary>
	protected Card card;

    // Use this for initialization
    public void update(IDictionary data)
    {
        gameData = data;
        // "tipo" is a string that is parsed, so a non-numeric value throws. Values with no case
        // here, such as 6 or 10, leave the texture unchanged.
        switch (int.Parse((string)gameData["tipo"]))
        {
            case 1:
                // Age 1 uses element 0 and age 2 uses element 1.
                tipoActividad.texture = tip1[GameState.Instance.ActiveUserAge - 1];
                break;
            case 2:
                tipoActividad.texture = tip2[GameState.Instance.ActiveUserAge - 1];
                break;
            case 3:
                tipoActividad.texture = tip3[GameState.Instance.ActiveUserAge - 1];
                break;
            case 4:
                tipoActividad.texture = tip4[GameState.Instance.ActiveUserAge - 1];
                break;
            case 5:
                tipoActividad.texture = tip5[GameState.Instance.ActiveUserAge - 1];
                break;
            case 7:
                tipoActividad.texture = tip7[GameState.Instance.ActiveUserAge - 1];
                break;
            case 8:
                tipoActividad.texture = tip8[GameState.Instance.ActiveUserAge - 1];
                break;
            case 9:
                tipoActividad.texture = tip9[GameState.Instance.ActiveUserAge - 1];
                break;
        }

    }

    public void clickSong()
    {
        int tipo = int.Parse((string)gameData["tipo"]);
        switch (tipo)
        {
            case 1:
                // GameData is set before the load starts, so it already holds this entry when the
                // scene loads.
                GameState.Instance.GameData = gameData;
                SceneManager.LoadSceneAsync("VideoKaraokeScene", LoadSceneMode.Additive);
                break;
            case 2:
                GameState.Instance.GameData = gameData;
                SceneManager.LoadSceneAsync("VideoPentagramaScene", LoadSceneMode.Additive);
                break;
            case 3:
                // The coroutine runs on this component, so it stops if this thumbnail is disabled
                // or destroyed.
                GameObject orquestaController = Instantiate(Resources.Load("Prefabs/Orquesta", typeof(GameObject))) as GameObject;
                orquestaController.SetActive(true);
                StartCoroutine(orquestaController.GetComponent<OrquestaScript>().loadData(gameData));
                break;
            case 4:
                GameObject imagenPentagramaController = Instantiate(Resources.Load("Prefabs/ImagenPentagrama", typeof(GameObject))) as GameObject;
                imagenPentagramaController.SetActive(true);
                StartCoroutine(imagenPentagramaController.GetComponent<ImagenPentagramaScript>().loadData(gameData));
                break;
            case 5:
            // Types 5 and 8 use the same prefab and script.
            case 8:
                GameObject imagenesController = Instantiate(Resources.Load("Prefabs/Imagenes", typeof(GameObject))) as GameObject;
                imagenesController.SetActive(true);
                StartCoroutine(imagenesController.GetComponent<ImagenesActivityScript>().loadData(gameData));
                break;
            case 7:
                // The entry's "subTitulo" is appended to a fixed base, and spaces become "%20", so
                // "a b" becomes "a%20b".
                string url = "https://s3-eu-west-1.amazonaws.com/seldelin/lantatra" + (string)gameData["subTitulo"];
                url = url.Replace(" ", "%20");
                Application.OpenURL(url);
                break;
            case 9:
                GameState.Instance.GameData = gameData;
                SceneManager.LoadSceneAsync("VideopentagramaMultipleScene", LoadSceneMode.Additive);
                break;
			case 10:
				// For "ficha" "12F3", the notebook code is "12" and the sheet code is "12F3".
				GameState.Instance.CurrentNotebookCode = gameData ["ficha"].ToString ().Split ('F')[0];
				GameState.Instance.CurrentSheetCode = gameData ["ficha"].ToString ();
				Notebook activityBook = NotebooksController.getNotebookByID (GameState.Instance.CurrentNotebookCode);
				GameState.Instance.CurrentNotebookFolder = activityBook.FolderLocation;
				Card[] cards = UtilitiesViewers.AgileGetCardsForWorkBook (activityBook);
				// If several cards match, the last one wins.
				foreach (Card cr in cards) {
					// If no card folder name matches "ficha", card keeps its earlier value,
					// which may be null, and loadCard would then fail on it.
					if (gameData ["ficha"].Equals (cr.FolderName)) {
						this.card = cr;
					}
				}
				// GameState gets the card before loadCard runs, so the scene that loadCard opens
				// can find it there.
				GameState.Instance.CurrenCard = this.card;
				StartCoroutine (loadCard ());
			break;
        }


    }

	/// <summary>
	/// Waits 0.1 s, then maps card.Type to a scene name. "Arrastre" and "Puzzle" both open
	/// "Arrastre", and a type not listed here opens nothing.
	/// </summary>
	public IEnumerator loadCard(){
		yield return new WaitForSeconds (0.1f);
		if (card.Type.Equals ("Arrastre")) {
			StartCoroutine (loadCardFromFadeScene ("Arrastre"));
		} else if (card.Type.Equals ("Texto")) {
			StartCoroutine (loadCardFromFadeScene ("Texto"));
		} else if (card.Type.Equals ("Translation")) {
			StartCoroutine (loadCardFromFadeScene ("SeleccionOrdenadoTexto"));
		} else if (card.Type.Equals ("Seleccion")) {
			StartCoroutine (loadCardFromFadeScene ("SeleccionObjetivos"));
		} else if (card.Type.Equals ("Memory")) {
			StartCoroutine (loadCardFromFadeScene ("Memory"));
		} else if (card.Type.Equals ("Difference")) {
			StartCoroutine (loadCardFromFadeScene ("Differences"));
		} else if (card.Type.Equals ("Pintar")) {
			StartCoroutine (loadCardFromFadeScene ("Paint"));
		} else if (card.Type.Equals ("Count")) {
			StartCoroutine (loadCardFromFadeScene ("Contar"));
		} else if (card.Type.Equals ("Ahorcado")) {
			StartCoroutine (loadCardFromFadeScene ("Ahorcado"));
		} else if (card.Type.Equals ("Crucigrama")) {
			StartCoroutine (loadCardFromFadeScene ("Crucigrama"));
		} else if (card.Type.Equals ("Laberinto")) {
			StartCoroutine (loadCardFromFadeScene ("Laberinto"));
		} else if (card.Type.Equals ("Wordsearch")) {
			StartCoroutine (loadCardFromFadeScene ("SopaLetrasScene"));
		} else if (card.Type.Equals ("Puzzle")) {
			StartCoroutine (loadCardFromFadeScene ("Arrastre"));
		} else if (card.Type.Equals ("Libre")) {
			StartCoroutine (loadCardFromFadeScene ("Libre"));
		} else if (card.Type.Equals ("Trazo")) {
			StartCoroutine (loadCardFromFadeScene ("Trazo"));
		} else if (card.Type.Equals ("SelectPaint")) {
			StartCoroutine (loadCardFromFadeScene ("PintarSeleccion"));
		}
	}

	/// <summary>
	/// Waits one frame, then loads in the default single mode, which replaces every loaded scene,
	/// not adding to them.
	/// </summary>
	private IEnumerator loadCardFromFadeScene(string sceneName){
		yield return null;
		SceneManager.LoadSceneAsync (sceneName);

	}
}
