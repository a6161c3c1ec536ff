/*
 * A karaoke song tab: unless the parent is blocked, selecting it greys every tab through the
 * parent, starts loading its video and image paths, then turns itself white.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PestanyaVideoKaraokeScript : MonoBehaviour {

    public Text tituloPestanya;
    public Image pestanyaImg;
    public string urlVideo;
    public string urlImage;
    public VideoKaraokeScript parent;

    public void loadThisSong()
    {
        if (parent.block) return;

        parent.desselec();
        StartCoroutine(parent.loadSong(urlVideo, urlImage));
        pestanyaImg.color = new Color(1, 1, 1, 1);
    }

    public void desselect()
    {
        pestanyaImg.color = new Color(0.46666667f, 0.46666667f, 0.46666667f, 1);
    }
}
