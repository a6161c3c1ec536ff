/*
 * Spawns one ControBolaScript ball per two-page spread, pairpages/2 rounded down, numbered from 0;
 * 11 pages give balls 0 to 4.
 */
using UnityEngine;

public class PaginatorInferiorScript : MonoBehaviour {

	public GameObject prefabBtn,parentToAtach;
	// Use this for initialization
	void Start () {
		
	}

	public void paintPages(int pairpages){
		for (int i = 0; i < pairpages / 2; i++) {
			Debug.Log ("pinto bolas");
			GameObject temp = Instantiate (prefabBtn);
			temp.SetActive(true);
			temp.transform.parent = parentToAtach.transform;
			temp.GetComponent<ControBolaScript>().pagina=i;
		}
	}

}
