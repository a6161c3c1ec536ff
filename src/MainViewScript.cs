/*
 * Shows the user's PDF book as two-page spreads with tappable activity markers laid over each
 * page. loadData opens the PDF and the exercise list for the active age and language, then
 * renderPage draws the spread whose left page is GameState.Instance.CurrentPageBookSelected.
 * nextPage, previusPage and goToPage change that value and re-render, and each render first
 * destroys the previous markers and textures.
 */
using System.Collections;
using System.Collections.Generic;
using Paroxe.PdfRenderer;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainViewScript : MonoBehaviour {

	public UpperBarScript barraSuperior;
	public Text p1,p2;
	public PDFDocument pdfDocument;
	public RawImage page1,page2;
	public GameObject paginas,index,viewPort,pageContainer,nextGo,prevGo,prefabBtn,botoneraInferior,lupaZoomOut,lupaZoomIn;
	private Texture2D tex,tex2;
	public IndexesScript help;
	public PaginatorInferiorScript paginador;
	Vector3 touchBegin;
	Vector3 touchEnd;
	bool HasMove = false;
	bool block = false;
	List<GameObject>actividades;
	/// <summary>
	/// Filled with one dictionary per entry under canciones in ejercicios.json, read for
	/// posicion.pagina, posicion.posicion, tipo and, for tipo 7, tamanyo.
	/// </summary>
	List<IDictionary> listaCanciones;

	void Start () {
		// The coroutine runs up to its first yield here, so the one-frame wait in loadData lets
		// actividades be created before renderPage uses it.
		StartCoroutine(loadData());
		actividades = new List<GameObject>();
		prevGo.SetActive(false);
	}

	/// <summary>
	/// Renders the document page at page+1, not page, into tex at 1088x1422 and wraps it in a
	/// sprite pivoted at its bottom-left corner.
	/// </summary>
	public Sprite getSprite(int page){
		page++;
		var pdfRenderer = new PDFRenderer ();
		tex = pdfRenderer.RenderPageToTexture (pdfDocument.GetPage (page),1088,1422);
		tex.filterMode = FilterMode.Trilinear;
		tex.anisoLevel = 10;
		return Sprite.Create(tex,new Rect(0,0,1088,1422),new Vector2(0,0));
	}

	public void renderPage(){
		Resources.UnloadUnusedAssets ();
		GC.Collect();
		lupaZoomOut.SetActive(false);
		lupaZoomIn.SetActive(true);
		foreach (var item in actividades) {
			DestroyImmediate(item);
		}
		actividades.Clear();
		if (GameState.Instance.ActiveUserAge == 2) {
			var rec1 = page1.gameObject.GetComponent<RectTransform> ();
			var rec2 = page2.gameObject.GetComponent<RectTransform> ();
			rec1.sizeDelta = rec2.sizeDelta = new Vector2 (1024f, 1306f);
			rec1.localPosition = new Vector3 (-511f, 60, 0);
			rec2.localPosition = new Vector3 (511, 60, 0);
		}
		pageContainer.transform.localPosition = new Vector3 (0, 0, 0);
		viewPort.GetComponent<ScrollRect> ().horizontal = false;
		viewPort.GetComponent<ScrollRect> ().vertical = false;
		viewPort.transform.localScale = new Vector3 (1, 1, 1);
		// Page 0 or below shows only the next arrow, and pages from count-2 show only prev.
		// Example: with 10 pages, left page 8 hides next.
		if (GameState.Instance.CurrentPageBookSelected <= 0) {
			nextGo.SetActive (true);
			prevGo.SetActive (false);
		} else if (GameState.Instance.CurrentPageBookSelected >= pdfDocument.GetPageCount () - 2) {
			nextGo.SetActive (false);
			prevGo.SetActive (true);
		} else {
			nextGo.SetActive (true);
			prevGo.SetActive (true);
		}
		Destroy (tex);
		Destroy (tex2);
		Resources.UnloadUnusedAssets ();
		var pdfRenderer = new PDFRenderer ();
		tex = pdfRenderer.RenderPageToTexture (pdfDocument.GetPage (GameState.Instance.CurrentPageBookSelected),900,1188);
		tex.filterMode = FilterMode.Trilinear;
		tex.anisoLevel = 7;
		page1.texture = tex;
		// Passes page-2 because paitExercicesForPage adds 2 back when matching, so markers whose
		// pagina equals this page number appear; left page 4 matches "4" and right page 5 matches
		// "5".
		paitExercicesForPage (GameState.Instance.CurrentPageBookSelected-2, page1.gameObject);

		// With an odd page count the last spread has no right page; page2 keeps the texture
		// destroyed above and shows blank.
		if (GameState.Instance.CurrentPageBookSelected+1 < pdfDocument.GetPageCount ()) {
			tex2 = pdfRenderer.RenderPageToTexture (pdfDocument.GetPage (GameState.Instance.CurrentPageBookSelected+1),900,1188);
			tex2.filterMode = FilterMode.Trilinear;
			tex2.anisoLevel = 7;
		}
		page2.texture = tex2;
		paitExercicesForPage (GameState.Instance.CurrentPageBookSelected+1-2, page2.gameObject);
		help.getUnitForPage (GameState.Instance.CurrentPageBookSelected);
		// Hides the index by scaling it to zero rather than deactivating it, so goToIndex can show
		// it again through updateAgain without repainting it.
		if (index.activeSelf)
			index.transform.localScale = new Vector2 (0, 0);
		paginas.SetActive (true);
		p1.text = GameState.Instance.CurrentPageBookSelected.ToString();
		p2.text = (GameState.Instance.CurrentPageBookSelected+1).ToString();
	}

	public void zoomIn(){
		viewPort.GetComponent<ScrollRect> ().horizontal = true;
		viewPort.GetComponent<ScrollRect> ().vertical = true;
		// Each step adds 0.65 to the scale and enables panning; zoom-in is then hidden, so from a
		// fresh render the view goes from 1 to 1.65.
		viewPort.transform.localScale = new Vector3 (viewPort.transform.localScale.x+0.65f,viewPort.transform.localScale.y+0.65f,1);
		lupaZoomOut.SetActive(true);
		lupaZoomIn.SetActive(false);
	}

	public void zoomIOut(){
		lupaZoomOut.SetActive(false);
		lupaZoomIn.SetActive(true);
		viewPort.transform.localScale = new Vector3 (1,1,1);
		renderPage ();
	}

	public void openLantatra(){
		Application.OpenURL ("https://www.publisher.example/");
	}

	public void goToPage(int page){
		GameState.Instance.CurrentPageBookSelected = page;
		botoneraInferior.SetActive(true);
		renderPage ();
	}

	public void goToIndex(){
		nextGo.SetActive(false);
		prevGo.SetActive(false);
		if (index.activeSelf) {
			index.transform.localScale = new Vector2 (1, 1);
			index.GetComponent<IndexViewScript> ().updateAgain ();
		} else {
			index.SetActive (true);	
			StartCoroutine (index.GetComponent<IndexViewScript>().paintIndex (pdfDocument));
		}
		paginas.SetActive (false);
	}

	public void nextPage(){
		viewPort.transform.localScale = new Vector3 (1,1,1);
		// Steps of 2 keep the left page on the same parity, and this guard matches the point where
		// renderPage hides the next arrow.
		if (GameState.Instance.CurrentPageBookSelected >= pdfDocument.GetPageCount () - 2) {
			Debug.Log ("No hay más páginas");
			return;
		}
		GameState.Instance.CurrentPageBookSelected += 2;
		Debug.Log ("Next");
		renderPage();
	}

	public void previusPage(){
		viewPort.transform.localScale = new Vector3 (1,1,1);
		// Stops at left page 0 or 1, where a step of 2 would go below zero.
		if (GameState.Instance.CurrentPageBookSelected <= 1)
			return;
		GameState.Instance.CurrentPageBookSelected-=2;
		Debug.Log ("Prev");
		renderPage ();
	}

	void paitExercicesForPage(int page, GameObject pagaGo){
		float time = 0;
		for (int i = 0; i < listaCanciones.Count; i++) {
			CancipnPaginasPlaceholderScript temp = null;
			IDictionary song = listaCanciones [i];

			// Matches only when pagina is stored as a JSON string equal to page+2, since a parsed
			// number never equals a string.
			if ( ((IDictionary)song["posicion"])["pagina"].Equals((page+2).ToString())) {
				temp = Instantiate (prefabBtn.gameObject).GetComponent<CancipnPaginasPlaceholderScript> ();
				temp.transform.SetParent (prefabBtn.transform.parent, false);
				temp.update (song);
				temp.gameObject.transform.parent = pagaGo.transform;
				temp.gameObject.transform.localScale = new Vector3 (0, 0, 1);
				// posicion is an "x,y" pair of integers in the page's local space; a missing comma
				// or a non-integer part throws.
				temp.gameObject.transform.localPosition = new Vector3 (int.Parse(((IDictionary)song["posicion"])["posicion"].ToString().Split(',')[0]),int.Parse(((IDictionary)song["posicion"])["posicion"].ToString().Split(',')[1]),0);
				temp.gameObject.SetActive (true);
				// Each marker pops in 0.5 s after the previous one: the first waits 0.5 s, the
				// second 1.0 s.
				time += 0.5f;
				iTween.ScaleTo (temp.gameObject, iTween.Hash ("x", 1f, "y", 1f, "time", 0.5f, "delay", time, "EaseType", "easeInOutElastic"));
				// Only tipo 7 markers get an explicit size, read from tamanyo as "width,height".
				if (int.Parse( (string)song["tipo"])== 7) {
					temp.GetComponent<RectTransform> ().sizeDelta = new Vector2 (float.Parse(((string)song["tamanyo"]).Split(',')[0]),float.Parse(((string)song["tamanyo"]).Split(',')[1]));
				}
				actividades.Add (temp.gameObject);
			}
		}
	}

	IEnumerator loadData(){
		yield return 0;
		listaCanciones = new List<IDictionary> ();
		pdfDocument = new PDFDocument (Application.persistentDataPath + "/"+GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"/lantatra.pdf",
			"<PDF_PASSWORD>");
		// A book with fewer than 20 pages is treated as the demo.
		if (pdfDocument.GetPageCount () < 20) {
			barraSuperior.IsDemoVersion ();
		}
		paginador.paintPages (pdfDocument.GetPageCount ());
		string path = System.IO.Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"/ejercicios.json");
		if (System.IO.File.Exists(path))
		{
			var ejerciciosData = Json.Deserialize(System.IO.File.ReadAllText(path)) as IDictionary;
			var songs = ejerciciosData["canciones"] as IDictionary;
			foreach (string key in songs.Keys) {
				listaCanciones.Add (songs [key] as IDictionary);
			}
		}
		else 
		{
			// Without the file the list stays empty, and the spread still renders with no markers.
			Debug.LogError("Cannot find file!");
		}
		renderPage ();
	}
}
