/*
 * Legend panel that pops in when created and removes itself on close. Start fills the localized
 * labels, choosing the map or orchestra label by user age, and scales pestanyaEfecto from zero to
 * full size over tiempoMov. closeActivityLineat plays the reverse animation and then destroys the
 * whole GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeyendaLantatra2Script : MonoBehaviour {
	public GameObject pestanyaEfecto;
	public Text tituloTxt,indexTxt,pintarTxt,metronomoTxt,juegoTxt,retrocederTxt,zoomTxt,avanzarTxt,teoriaTxt,mapaMuniTxt,karaokeTxT,radioTxt,masTxt,notasTxt;
	/// <summary>
	/// Shared by the open and close animations; closing waits this plus 0.2 s so the shrink
	/// finishes before the object is destroyed.
	/// </summary>
	float tiempoMov = 0.5f;
	// Use this for initialization
	void Start () {
		pestanyaEfecto.transform.localScale=new Vector3(0,0,0);
		indexTxt.text=Utilities.getLocalizedMessage("indexTxt");
		pintarTxt.text=Utilities.getLocalizedMessage("pintarTxt");
		metronomoTxt.text=Utilities.getLocalizedMessage("metronomoTxt3");
		juegoTxt.text=Utilities.getLocalizedMessage("juegoTxt3");
		retrocederTxt.text=Utilities.getLocalizedMessage("retrocederTxt");
		zoomTxt.text=Utilities.getLocalizedMessage("zoomTxt");
		avanzarTxt.text=Utilities.getLocalizedMessage("avanzarTxt");
		teoriaTxt.text=Utilities.getLocalizedMessage("teoriaTxt");
		tituloTxt.text=Utilities.getLocalizedMessage("leyendaTxtLB");
		karaokeTxT.text = Utilities.getLocalizedMessage ("karaokeTxT");
		radioTxt.text = Utilities.getLocalizedMessage ("radioTxt");
		masTxt.text = Utilities.getLocalizedMessage ("masTxt");
		notasTxt.text = Utilities.getLocalizedMessage ("notasTxt");
		// Ages above 1 get the map label; age 1 or lower gets the orchestra label.
		if (GameState.Instance.ActiveUserAge > 1)
			mapaMuniTxt.text = Utilities.getLocalizedMessage ("mapaMuniTxt");
		else
			mapaMuniTxt.text = Utilities.getLocalizedMessage ("orquestaTxt");
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x",1f,"y",1f,"time",tiempoMov));
	}

	public void closeActivityLineat(){
		StartCoroutine(closeActivity());
	}

	IEnumerator closeActivity(){
		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x",0f,"y",0f,"time",tiempoMov));
		yield return new WaitForSeconds(tiempoMov+0.2f);
		Destroy(this.gameObject);
	}
}
