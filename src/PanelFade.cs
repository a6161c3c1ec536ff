/*
 * Fades a full-screen image out after each scene load, and in before goToScene loads the next
 * scene. beginFade sets the direction. Update moves alpha by fadeDir × deltaTime / fadeTime,
 * clamps it to 0..1 and stops at either end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelFade : MonoBehaviour{
    public Image fadeImage;
    private float alpha = 1.0f;
    private bool canFade;
    private int fadeDir = 1;
    private float fadeTime = 0.5f;

    void Awake() {
        fadeImage.color = new Color(1, 1, 1, 1);
        fadeImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starting from opaque and fading out reveals the newly loaded scene over fadeTime.
    /// </summary>
    void OnLevelWasLoaded(int level) {

        alpha = 1.0f;
        beginFade(-1);
    }


    public void beginFade(int direction) {
        this.fadeImage.gameObject.SetActive(true);
        this.fadeDir = direction;
        canFade = true;
    }


    /// <summary>
    /// Must be started with StartCoroutine. It fades in for 0.5 s, then loads the scene.
    /// </summary>
    public IEnumerator goToScene(string sceneName) {
        alpha = 0;
        beginFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(sceneName);
    }


    void Update() {

        if (canFade) {
            if (this.gameObject.GetComponentInChildren<RawImage>() != null) {
                this.gameObject.GetComponentInChildren<RawImage>().gameObject.SetActive(true);
            }
            alpha += fadeDir * Time.deltaTime / fadeTime;
            alpha = Mathf.Clamp01(alpha);
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
            // At 60 fps, alpha changes by about 0.033 per frame, so a fade takes about 30 frames.
            // At 0 the image is also deactivated.
            if (fadeImage.color.a <= 0.0 || fadeImage.color.a >= 1) {
                canFade = false;
            }
            if (fadeImage.color.a <= 0) {
                fadeImage.gameObject.SetActive(false);
            }
        }
    }

}
