/*
 * Runs a listening game in which instrument cards are dealt into up to five slots. The first slot
 * shows its instrument, and the others show a question mark and hold a hidden solution card. The
 * player drags thumbnails of every dealt card onto the slots. Each difficulty tab deals a round by
 * shuffling the card list chosen by user age, opening three, four or five slots and calling
 * paintOptions to build the thumbnails. Drops arrive through checkArrastrables, Update shows the
 * correct button once every open slot after the first is filled, and corutineCorregir grades the
 * slots and deals a new round after full success. The bloqueado flag is shared by playback, the
 * tabs and grading so they don't overlap.
 */
using SQLite4Unity3d;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ControllerJuegoPreludiScript: MonoBehaviour
{
    public Image pestanyaFacil, pestanyaMed, pestanyaSup;
    public Image reproducirFondo, reproducirSnd, pestanyaImg;
    public Text facilTxt, medTxt, supTxt, reproducirTxt, corregirTxt, tituloTxt;

   /// <summary>
   /// placeholders are the five answer slots, with index 0 as the given example; most methods index
   /// 0 to 4 directly, so the list needs at least five entries. arrastrables collects the
   /// thumbnails built by paintOptions, and each tab destroys them before dealing.
   /// </summary>
   public List<GameObject> placeholders, arrastrables;
    public GameObject pestanyaEfecto;
    public GameObject Thumnailcontainer1, Thumnailcontainer2;
    public GameObject prefabArrastrable, corregirBtn;
    public Sprite interroganteSpr;
    public AudioSource falloLetra, superAcierto;

    /// <summary>
    /// Only instumentos1 and instrumentos2 are dealt from. Start points soluciones1 and soluciones2
    /// at those same list objects, so they see every in-place shuffle done by chuffle.
    /// </summary>
    public List<cartaJuego> instumentos1, instrumentos2, soluciones1,soluciones2;
    /// <summary>
    /// Set while a sound sequence or grading runs; the tabs and the play button do nothing while it
    /// is set.
    /// </summary>
    private bool bloqueado;
    /// <summary>
    /// Keeps a second correction from starting while one is in progress.
    /// </summary>
    private bool corrigiendo;
    /// <summary>
    /// Difficulty of the current round (0, 1 or 2), used to deal a fresh round of the same level
    /// after a fully correct answer.
    /// </summary>
    private int level;
    /// <summary>
    /// Seconds for the panel's grow and shrink animations; close waits this plus 0.2, so 0.7 s,
    /// before unloading the scene.
    /// </summary>
    private float tiempoMov = 0.5f;
    void Start()
    {
        // Grows the panel to full size after half a second; facilTocado then deals the first round
        // at the easy level.
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov, "Delay", 0.5f));
        facilTocado();
        soluciones1 = instumentos1; soluciones2 = instrumentos2;

        pestanyaImg.color = IndexesScript.getPenstanyaColor();
        reproducirSnd.color = IndexesScript.getColorJuego1();
        reproducirFondo.color = IndexesScript.getColorJuego2();

        reproducirTxt.text = Utilities.getLocalizedMessage("reproTxt");
        facilTxt.text = Utilities.getLocalizedMessage("facilTxt");
        medTxt.text = Utilities.getLocalizedMessage("medioTxt");
        supTxt.text = Utilities.getLocalizedMessage("dificilTxt");
        corregirTxt.text = Utilities.getLocalizedMessage("corregirTxt");
        tituloTxt.text = Utilities.getLocalizedMessage("juegoTxt3");
        return;
    }


    public void reproducir()
    {
        if (bloqueado == true) { return; }
        // Started by name so that corutineCorregir can halt it with StopCoroutine using the same
        // name.
        StartCoroutine("reproducirAsync");
    }
    IEnumerator reproducirAsync()
    {
        // The lock is taken before the one-frame yield, so tab taps in that frame are already
        // refused.
        bloqueado = true;
        yield return 0;
        // Plays every active slot in order, example first: each grows to 1.1, sounds for 4.6
        // seconds and shrinks back, so a hard round of five slots takes 23 seconds.
        for (int c = 0; c < 5; c++)
        {
            if (placeholders[c].activeSelf)
            {
                iTween.ScaleTo(placeholders[c].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.15f));
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().sonido.Play();
                yield return new WaitForSeconds(4.6f);
                iTween.ScaleTo(placeholders[c].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f));
            }
        }
        bloqueado = false;
    }
    /// <summary>
    /// Deals an easy round with slots 0 to 2 open and slots 3 and 4 hidden; slot 0 shows its
    /// instrument as a solved example and slots 1 and 2 hide their cards behind the question mark.
    /// Each open slot reads aux[c], so numRespuestas must give at least as many cards as there are
    /// open slots.
    /// </summary>
    public void facilTocado()
    {
        if(bloqueado == true) { return; }
        level = 0;
        int c;
        foreach (GameObject gm in arrastrables)
        {
            // Thumbnails from the previous round are removed before paintOptions builds the new
            // ones.
            DestroyImmediate(gm);
        }
        // The chosen tab is shown at full brightness and the others are dimmed to 70%.
        pestanyaFacil.color = new Color(1,1,1,1);
        pestanyaMed.color = new Color(0.7f, 0.7f, 0.7f,1);
        pestanyaSup.color = new Color(0.7f, 0.7f, 0.7f,1);
        List<cartaJuego> aux;
        // Users whose ActiveUserAge is below 2 are dealt from instumentos1, and the rest from
        // instrumentos2.
        if (GameState.Instance.ActiveUserAge < 2)
        {
            aux = chuffle(instumentos1);
        }
        else
        {
            aux = chuffle(instrumentos2);
        }

        for (c = 0; c < 5; c++)
        {
            if (c > 2)
            {
                placeholders[c].SetActive(false);
            }
            else
            {
                placeholders[c].SetActive(true);

                // Slot 0 starts with acierto true, so grading accepts it and only plays its sound;
                // it is given no solucion.
                if (c == 0)
                {
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = aux[c].img;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                    placeholders[c].GetComponent<Image>().color = IndexesScript.getColorJuego2();
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = true;
                }
                else
                {
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = interroganteSpr;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = IndexesScript.getColorJuego2();
                    // Reset so that Update hides the correct button until the player fills this
                    // slot.
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucionado = false;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = false;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucion = aux[c];
                    placeholders[c].GetComponent<Image>().color = IndexesScript.getColorJuego1();
                }
                // Every open slot gets its card's sound, which reproducirAsync and grading play.
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip = aux[c].sndClip;
            }
        }
        // Builds thumbnails from the whole dealt list, including the example card in slot 0.
        paintOptions(aux);
    }
    /// <summary>
    /// Same dealing as facilTocado, with slots 0 to 3 open and slot 4 hidden.
    /// </summary>
    public void medTocado()
    {
        if (bloqueado == true) { return; }
        level = 1;
        int c;
        foreach (GameObject gm in arrastrables)
        {
            DestroyImmediate(gm);
        }
        pestanyaMed.color = new Color(1, 1, 1,1);
        pestanyaFacil.color = new Color(0.7f, 0.7f, 0.7f,1);
        pestanyaSup.color = new Color(0.7f, 0.7f, 0.7f,1);
        List< cartaJuego> aux;
        if (GameState.Instance.ActiveUserAge < 2)
        {
            aux = chuffle(instumentos1);
        }
        else
        {
            aux = chuffle(instrumentos2);
        }

        for (c = 0; c < 5; c++)
        {
            if (c > 3)
            {
                placeholders[c].SetActive(false);
            }
            else
            {
                placeholders[c].SetActive(true);
                if (c == 0)
                {
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = aux[c].img;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                    placeholders[c].GetComponent<Image>().color = IndexesScript.getColorJuego2();
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = true;
                }
                else
                {
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = interroganteSpr;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = IndexesScript.getColorJuego2();
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucion = aux[c];
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucionado = false;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = false;
                    placeholders[c].GetComponent<Image>().color = IndexesScript.getColorJuego1();
                }
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip = aux[c].sndClip;
            }
        }
        paintOptions(aux);
    }
    /// <summary>
    /// Same dealing with all five slots open, so the dealt list needs at least five cards.
    /// </summary>
    public void supTocado()
    {
        if (bloqueado == true) { return; }
        level = 2;
        int c;
        foreach (GameObject gm in arrastrables)
        {
            DestroyImmediate(gm);
        }
        pestanyaSup.color = new Color(1,1,1,1);
        pestanyaMed.color = new Color(0.7f, 0.7f, 0.7f,1);
        pestanyaFacil.color = new Color(0.7f, 0.7f, 0.7f,1);
        List<cartaJuego> aux;
        if (GameState.Instance.ActiveUserAge < 2)
        {
            aux = chuffle(instumentos1);
        }
        else
        {
            aux = chuffle(instrumentos2);
        }

        for (c = 0; c < 5; c++)
        {
            placeholders[c].SetActive(true);
            if (c == 0)
            {
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = aux[c].img;
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                placeholders[c].GetComponent<Image>().color =  IndexesScript.getColorJuego2();
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = true;
            }
            else
            {
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = interroganteSpr;
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucion = aux[c];
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucionado = false;
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = false;
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = IndexesScript.getColorJuego2();
                placeholders[c].GetComponent<Image>().color = IndexesScript.getColorJuego1();
            }
            placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip = aux[c].sndClip;
        }
        paintOptions(aux);
    }
    /// <summary>
    /// Lays out one draggable thumbnail per dealt card in random order, first hiding the correct
    /// button until Update shows it again.
    /// </summary>
    void paintOptions(List<cartaJuego> juego)
    {
        corregirBtn.SetActive(false);
        // Fisher-Yates shuffle in place: Random.Range with int arguments excludes its upper bound,
        // so each index i swaps with one from i to the end. The slots already hold their cards, so
        // this reorder only changes the thumbnail order.
        for (int i = 0; i < juego.Count; i++)
        {
            cartaJuego temp = juego[i];
            int randomIndex = Random.Range(i, juego.Count);
            juego[i] = juego[randomIndex];
            juego[randomIndex] = temp;
        }
        // More than six cards are split over two rows: with eight cards, cards 0 to 5 go to
        // Thumnailcontainer1 and cards 6 and 7 to Thumnailcontainer2. Six or fewer all go to the
        // first row.
        if (juego.Count > 6)
        {
            Debug.Log("Entro y creo hay: " + juego.Count);
            for (int c = 0; c < 6; c++)
            {
                Debug.Log("Entro y creo fila 1: " + c);
                GameObject aux = Instantiate(prefabArrastrable);
                aux.GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = juego[c].img;
                aux.GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                aux.GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip = juego[c].sndClip;
                aux.GetComponent<Image>().color = IndexesScript.getColorJuego2();
                // SetParent with false keeps the prefab's local position, rotation and scale
                // relative to the new parent.
                aux.transform.SetParent(Thumnailcontainer1.transform, false);
                aux.SetActive(true);
                arrastrables.Add(aux);
            }
            for (int c = 6; c < juego.Count; c++)
            {
                Debug.Log("Entro y creo fila 2: " + c);
                GameObject aux = Instantiate(prefabArrastrable);
                aux.GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = juego[c].img;
                aux.GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                aux.GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip = juego[c].sndClip;
                aux.GetComponent<Image>().color = IndexesScript.getColorJuego2();
                aux.transform.SetParent(Thumnailcontainer2.transform, false);
                aux.SetActive(true);
                arrastrables.Add(aux);
            }
        }
        else
        {
            for (int c = 0; c < juego.Count; c++)
            {
                Debug.Log("Entro y creo fila XX: " + c);
                GameObject aux = Instantiate(prefabArrastrable);
                aux.GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = juego[c].img;
                aux.GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                aux.GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip = juego[c].sndClip;
                aux.GetComponent<Image>().color = IndexesScript.getColorJuego2();
                aux.transform.SetParent(Thumnailcontainer1.transform, false);
                aux.SetActive(true);
                arrastrables.Add(aux);
            }
        }
    }
    public void close()
    {
        StartCoroutine(closeActivity());
    }
    IEnumerator closeActivity()
    {
        // Shrinks the panel to nothing, waits 0.2 s beyond the animation, then unloads the game's
        // scene.
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));

        yield return new WaitForSeconds(tiempoMov + 0.2f);
        SceneManager.UnloadScene("JuegoPreludi1Scene");
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame: the correct button is shown only when every active slot from 1
        // to 4 has had something dropped on it. Slot 0 and inactive slots don't count, so in an
        // easy round only slots 1 and 2 matter.
        bool aux = true;
        for (int c = 1; c < 5; c++)
        {
            if (placeholders[c].activeSelf && placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucionado == false)
            {
                aux = false;
            }
        }
        if (aux == true)
        {
            corregirBtn.SetActive(true);
        }
        else
        {
            corregirBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Called by a thumbnail's drag handler with the dragged clone. The clone's position is tested
    /// against each slot, and any slot it falls in takes the clone's sprite and is marked filled.
    /// </summary>
    public void checkArrastrables(GameObject arrastrable)
    {
        // Slot 0 is skipped so the example can't be overwritten. The loop doesn't stop at a hit,
        // so a drop over overlapping zones fills each of them.
        for (int c = 1; c < placeholders.Count; c++)
        {
            Vector2 click = arrastrable.transform.position;
            if (IsPointInRT(click, placeholders[c]) == true)
            {
                Debug.Log("DEntro de alguno");
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = arrastrable.GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite;
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucionado = true;

                // The match is judged by audio clip, not by sprite: acierto is true only when the
                // dropped card's clip equals the clip of the slot's hidden solution.
                if (placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucion.sndClip.Equals(arrastrable.GetComponent<PlaceholderJuegoPreludiScript>().sonido.clip))
                {
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = true;
                    Debug.Log("Acierto");
                }
                else
                {
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto = false;
                    Debug.Log("Fallo");
                }

                placeholders[c].GetComponent<Image>().color = IndexesScript.getColorJuego2();
                // The tint is reset to white so the dropped picture shows in its own colours
                // instead of the question mark's tint.
                placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = new Color(1, 1, 1);
        }
        }
    }
    /// <summary>
    /// Accepts points within a quarter of the width and of the height on each side of the centre.
    /// The test also allows 100 extra units above.
    /// </summary>
    bool IsPointInRT(Vector2 point, GameObject aux)
    {
        // Example: a slot centred at (500, 300) with a 200 by 160 rect accepts x from 450 to 550
        // and y from 260 to 340 + 100 = 440.
        float xMin = aux.transform.position.x - aux.GetComponent<RectTransform>().rect.width/4;
        float xMax = aux.transform.position.x + aux.GetComponent<RectTransform>().rect.width/4;
        float yMax = aux.transform.position.y + aux.GetComponent<RectTransform>().rect.height/4;
        float yMin = aux.transform.position.y - aux.GetComponent<RectTransform>().rect.height/4;

        if (point.x >= xMin && point.x <= xMax && point.y >= yMin &&point.y <= yMax + 100 )
            return true;
        return false;
    }

    public void corregir()
    {
        // A second tap during grading is ignored.
        if (corrigiendo == true) { return; }
        StartCoroutine(corutineCorregir());
        return;
    }

    /// <summary>
    /// Grades every active slot in order, including the example in slot 0.
    /// </summary>
    IEnumerator corutineCorregir()
    {
        bool bien = true;
        corrigiendo = true;
        // Any running playback is stopped by name, matching how reproducir started it, and the
        // lock is held for the whole grading.
        StopCoroutine("reproducirAsync");

        bloqueado = true;
        for (int c = 0; c < placeholders.Count; c++)
        {
            if (placeholders[c].activeSelf)
            {
                // A wrong slot flashes, plays the failure sound, and after 0.6 s returns to the
                // question mark with solucionado cleared, so Update hides the correct button. Its
                // acierto stays false until a new drop.
                if (placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().acierto == false)
                {
                    iTween.ScaleTo(placeholders[c].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.15f));
                    falloLetra.Play();
                    yield return new WaitForSeconds(0.6f);
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.sprite = interroganteSpr;
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.SetNativeSize();
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().instrumento.color = IndexesScript.getColorJuego2();
                    placeholders[c].GetComponent<Image>().color = IndexesScript.getColorJuego1();
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().solucionado = false;
                    iTween.ScaleTo(placeholders[c].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f));
                    bien = false;
                }
                else
                {
                    // A correct slot plays its own sound for 4.6 seconds.
                    iTween.ScaleTo(placeholders[c].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.15f));
                    placeholders[c].GetComponent<PlaceholderJuegoPreludiScript>().sonido.Play();
                    yield return new WaitForSeconds(4.6f);
                    iTween.ScaleTo(placeholders[c].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f));
                }
                // A 0.9 s pause follows each active slot, so an all-correct hard round takes 5 ×
                // (4.6 + 0.9) = 27.5 s before the celebration.
                yield return new WaitForSeconds(0.9f);
            }
        }
        // A fully correct set keeps the lock through the 2.9 second celebration wait, so no tab
        // starts a round that the automatic restart would replace.
        bloqueado = bien;
        if (bien == true)
        {
            this.superAcierto.Play();
            yield return new WaitForSeconds(2.9f);
            bloqueado = false;
            // After success the same level is dealt again with newly shuffled cards.
            switch (level)
            {
                case 0: facilTocado(); break;
                case 1: medTocado(); break;
                case 2: supTocado(); break;
                default: break;
            }
        }
        // Cleared only after the restart, so corregir can't start again during the celebration.
        corrigiendo = false;
    }
    /// <summary>
    /// Shuffles the passed list in place, which changes the shared list itself, then returns a new
    /// list of its first IndexesScript.numRespuestas() cards. A count above the list size makes
    /// instrumentos[i] throw.
    /// </summary>
    public List<cartaJuego> chuffle(List<cartaJuego> instrumentos)
    {
        List<cartaJuego> retorno = new List<cartaJuego>();
        for (int i = 0; i < instrumentos.Count; i++)
        {
            cartaJuego temp = instrumentos[i];
            int randomIndex = Random.Range(i, instrumentos.Count);
            instrumentos[i] = instrumentos[randomIndex];
            instrumentos[randomIndex] = temp;
        }

        for (int i = 0; i < IndexesScript.numRespuestas(); i++)
        {
            retorno.Add(instrumentos[i]);
        }
        return retorno;
    }
}
