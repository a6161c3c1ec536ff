/*
 * Runs a five-question multiple-choice quiz for the active user's unit. Start fills the localized
 * labels, getPregutnas loads and filters the questions, the list is shuffled, and
 * pintarSiguientePregunta draws the first question. Each round goes tocadoOpcion to select,
 * comprobar to score and reveal, then the next button calls pintarSiguientePregunta again. index,
 * aciertos and fallos carry across rounds, and contestado gates selection between scoring and the
 * next draw.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JuegoTestScript : MonoBehaviour {
	public GameObject option1,option2,option3,option4,info,exito;
	public GameObject siguienteBtn,corregirBtn,reproducirBtn,sndExitoMal,sndExitoBien;
	public Text titulo,aciertosTxtLb,aciertosTxt,erroresTxtLb,erroresTxt,preguntasTxtLb,preguntasTxt,pregunta,numPregunta,siguienteLbl,corregirLbl,tornarJugarTxtLb,siTxtLb;
	public Image ninyos;
	public Sprite bien,mal;
	/// <summary>
	/// Holds questions for the active unit; each dictionary holds pregunta, sonido and op1 to op4,
	/// and op1 is always the right answer.
	/// </summary>
	private List<IDictionary<object, object>> preguntas;
	private int index=0,aciertos=0,fallos=0;
	/// <summary>
	/// elementTocado is the option the user picked; elementoCorrecto is the option showing op1 for
	/// the current question.
	/// </summary>
	private GameObject elementTocado,elementoCorrecto;
	private bool contestado = false;
	public AudioSource aciertoSnf,falloSnd,siguienteSnd;
	string letterCorrect = "";
	// Use this for initialization
	void Start () {
		preguntas = new List<IDictionary<object, object>>();
		titulo.text = Utilities.getLocalizedMessage("unitatTxt")+" "+GameState.Instance.ActiveUserUnit;
		siguienteLbl.text = Utilities.getLocalizedMessage("siguienteLbl");
		corregirLbl.text = Utilities.getLocalizedMessage("corregirLbl");
		aciertosTxtLb.text=Utilities.getLocalizedMessage("aciertosTxt");
		erroresTxtLb.text=Utilities.getLocalizedMessage("fallosTxt");
		preguntasTxtLb.text=Utilities.getLocalizedMessage("preguntaTxt");
		siTxtLb.text=Utilities.getLocalizedMessage("siTxtLb");
		tornarJugarTxtLb.text=Utilities.getLocalizedMessage("tornarJugarTxtLb");
		getPregutnas();
		aciertosTxt.text=erroresTxt.text="0";
		preguntasTxt.text="1/5";
		Debug.Log("preguntas: "+preguntas.Count);
		// Fisher–Yates shuffle: Random.Range with int bounds excludes the max, so slot i swaps
		// with a slot in [i, Count). The quiz then reads entries 0 to 4, so the unit needs at
		// least five questions.
		for (int i = 0; i < preguntas.Count; i++) {
			var temp = preguntas[i];
			int randomIndex = UnityEngine.Random.Range(i, preguntas.Count);
			preguntas[i] = preguntas[randomIndex];
			preguntas[randomIndex] = temp;
		}
		pintarSiguientePregunta();
	}

	public void tocadoOpcion(GameObject tocado){
		Debug.Log("contestado: "+contestado);
		if (!contestado) {
			corregirBtn.SetActive(true);
			// Clearing every background first leaves one option tinted as the current choice;
			// corregirBtn only appears after a selection, so comprobar always finds elementTocado
			// set.
			desseleccionar();
			elementTocado = tocado;
			elementTocado.GetComponent<OptionButtonTestScript>().fondo.color=new Color (169.0f/255.0f,166.0f/255.0f,147.0f/255.0f);
			Debug.Log("Modifico la opcion tocada: "+contestado);
		}
	}

	public void pintarSiguientePregunta(){
		siguienteSnd.Play();
		contestado = false;
		desseleccionar();
		siguienteBtn.SetActive(false);
		corregirBtn.SetActive(false);
		numPregunta.text=(index+1)+".";
		pregunta.text=(string)preguntas[index]["pregunta"];

		// An empty "sonido" string hides the replay button; a question with a sound shows it.
		reproducirBtn.SetActive(((string)preguntas[index]["sonido"]).Length>=1);


		// Shuffles the four answer keys; option k shows op{positions[k-1]} and the one showing op1
		// becomes correct. Example: positions {3,1,4,2} puts op1 on option2, so elementoCorrecto
		// is option2.
		int[] positions = {1,2,3,4};
		for(int i=0; i< positions.Length; i++){
			int temp = positions[i];
			int randomIndex = UnityEngine.Random.Range(i, positions.Length);
			positions[i] = positions[randomIndex];
			positions[randomIndex] = temp;
		}

		option1.GetComponent<OptionButtonTestScript>().contestacion.text=(string)preguntas[index]["op"+positions[0]];
		if (positions[0] == 1) {
			option1.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option1;
		} else {
			option1.GetComponent<OptionButtonTestScript> ().isCorrect = false;
		}

		option2.GetComponent<OptionButtonTestScript>().contestacion.text=(string)preguntas[index]["op"+positions[1]];
		if (positions[1] == 1) {
			option2.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option2;
		} else {
			option2.GetComponent<OptionButtonTestScript> ().isCorrect = false;
		}


		option3.GetComponent<OptionButtonTestScript>().contestacion.text=(string)preguntas[index]["op"+positions[2]];
		if (positions[2] == 1) {
			option3.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option3;
		} else {
			option3.GetComponent<OptionButtonTestScript> ().isCorrect = false;
		}

		option4.GetComponent<OptionButtonTestScript>().contestacion.text=(string)preguntas[index]["op"+positions[3]];
		if (positions[3] == 1) {
			option4.GetComponent<OptionButtonTestScript> ().isCorrect = true;
			elementoCorrecto = option4;
		} else {
			option4.GetComponent<OptionButtonTestScript> ().isCorrect = false;
		}

	}

	public void desseleccionar(){
		option1.GetComponent<OptionButtonTestScript>().fondo.color = new Color (234.0f/255.0f,226.0f/255.0f,193.0f/255.0f);
		option2.GetComponent<OptionButtonTestScript>().fondo.color=new Color (234.0f/255.0f,226.0f/255.0f,193.0f/255.0f);
		option3.GetComponent<OptionButtonTestScript>().fondo.color=new Color (234.0f/255.0f,226.0f/255.0f,193.0f/255.0f);
		option4.GetComponent<OptionButtonTestScript>().fondo.color=new Color (234.0f/255.0f,226.0f/255.0f,193.0f/255.0f);
	}

	/// <summary>
	/// Scores the selection and advances index before the next draw. Example: after the fifth
	/// answer index is 5, so the results panel opens with the mal sprite for 0 or 1 correct and the
	/// bien sprite for 2 or more.
	/// </summary>
	public void comprobar(){
		desseleccionar ();
		index++;
		if (elementTocado.Equals(elementoCorrecto)) {
			aciertos++;
			elementTocado.GetComponent<OptionButtonTestScript>().fondo.color=new Color (165/255.0f,199/255.0f,21/255.0f);
			aciertoSnf.Play();
		} else {
			fallos++;
			// On a miss the tapped option turns red and the correct option gets the colour used
			// for a hit, revealing the right answer.
			elementTocado.GetComponent<OptionButtonTestScript>().fondo.color=new Color (255.0f/255.0f,0,0);
			elementoCorrecto.GetComponent<OptionButtonTestScript>().fondo.color=new Color (165.0f/255.0f,199.0f/255.0f,21.0f/255.0f);
			falloSnd.Play();
		}
		aciertosTxt.text=aciertos.ToString();
		erroresTxt.text=fallos.ToString();
		if (index==5) {
			if (aciertos < 2) {
				ninyos.sprite = mal;
				sndExitoMal.SetActive(true);
			} else {
				ninyos.sprite = bien;
				sndExitoBien.SetActive(true);
			}

			exito.SetActive(true);
		}else{
			siguienteBtn.SetActive(true);
			// Shows the number of the question about to be drawn, e.g. index 2 gives "3/5".
			preguntasTxt.text=(index+1).ToString()+"/5";
		}
		// Locks tocadoOpcion until pintarSiguientePregunta clears it, and hides the check button so
		// the answer is scored once.
		contestado = true;
		corregirBtn.SetActive(false);
	}

	public void goBack(){
		SceneManager.UnloadSceneAsync("JuegoTest");
	}

	/// <summary>
	/// Restarts by unloading this scene and loading it again additively, which reruns Start with
	/// zeroed counters and a new shuffle.
	/// </summary>
	public void repeat(){
		SceneManager.UnloadSceneAsync("JuegoTest");
		SceneManager.LoadSceneAsync("JuegoTest",LoadSceneMode.Additive);
	}

	public void toggleInfo(){
		if (info.activeSelf)
			info.SetActive(false);
		else
			info.SetActive(true);
	}

	public void closeExisto(){
		exito.SetActive(false);
	}

	/// <summary>
	/// Reads the Preguntas array from juegoTest.plist under persistentDataPath/2_&lt;language&gt;,
	/// shuffles it, then keeps entries whose unidad parses to the active unit, in shuffled order.
	/// Entries without unidad are skipped; a non-numeric unidad makes int.Parse throw.
	/// </summary>
	void getPregutnas() {
		var pathTestBook = Application.persistentDataPath + "/2_" + GameState.Instance.ActiveUserLanguaje;
		var fileTest = new FileInfo ("juegoTest.plist");
		var preguntasDict = (List<object>)(new PList (pathTestBook + "/" + fileTest.Name))["Preguntas"];
		var count = preguntasDict.Count;
		// Stopping at count-1 loses nothing, since the last slot could only swap with itself.
		for (int i = 0; i < count-1 ; i++) {
			int randomIndex = UnityEngine.Random.Range(i, count);
			var temp = preguntasDict[i];
			preguntasDict[i] = preguntasDict[randomIndex];
			preguntasDict[randomIndex] = temp;
		}

		for (int i = 0; i < preguntasDict.Count; i++) {
			Dictionary<object,object>dictRef = (Dictionary<object,object>)preguntasDict[i];
			if (dictRef.ContainsKey ("unidad")) {
				if (int.Parse((string)dictRef ["unidad"])==GameState.Instance.ActiveUserUnit)
					preguntas.Add(dictRef);
			}
		}
	}
}
