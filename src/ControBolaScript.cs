/*
 * Opens the book spread at page pagina*2 when tapped; ball 3 opens page 6.
 */
using UnityEngine;

public class ControBolaScript : MonoBehaviour {
	public int pagina;
	public MainViewScript parent;

	public void pulsadaParPaginas(){
		parent.goToPage (pagina * 2);
	}

}
