/*
 * Shows the localized staff title in upper case and returns to the viewer scene when atras is
 * called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PentagramaScript : MonoBehaviour {
    public Text titulo;

    void Start () {
        titulo.text = Utilities.getLocalizedMessage("pentagramaTxt").ToUpper();
    }
    public void atras(){
        SceneManager.LoadScene("PrinvipalViewerScene");
    }
}
