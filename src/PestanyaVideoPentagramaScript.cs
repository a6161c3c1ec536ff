/*
 * A score-video song tab: selecting it greys every tab through the parent, starts the parent
 * loading its video and image paths, then turns itself white.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PestanyaVideoPentagramaScript : MonoBehaviour {

    public Text tituloPestanya;
    public Image pestanyaImg;
    public string urlVideo;
    public string urlImage;
    public VideoPentagramaScript parent ;

    public void loadThisSong()
    {

        parent.desselec();
        StartCoroutine(parent.loadSong(urlVideo,urlImage));
        pestanyaImg.color = new Color(1, 1, 1, 1);
    }

    public void desselect()
    {
        pestanyaImg.color = new Color(0.46666667f, 0.46666667f, 0.46666667f, 1);

    }

}
