/*
 * Runs a note-dictation game: it builds the unit's cumulative set of notes, deals random notes
 * into a row of slots, hides some of them, and lets the player drag note tiles into the gaps.
 * Start fills the localized labels, calls updateText to choose the notes and then easySel, and
 * each difficulty button sets the slot and gap counts before paintGame deals a fresh round. Each
 * slot's expected note and dropped note live on its PlaceholderJuegoNotasScript, which
 * checkArrastrables fills on a drop, Update watches to show the check button, and corregir's
 * coroutine compares. The block flag is shared by playback and checking, so neither can overlap
 * the other or a difficulty change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JuegoNotasScript : MonoBehaviour
{
    #region IMGS
    public GameObject level1;
    public GameObject level2;
    public GameObject level3;
    public GameObject info;
    public GameObject corregirBtn;
    public GameObject arrastrableContainer;
    public GameObject exito;

    public Text titulo;
    public Text medioTxt, facilTxt, dificilTxt, reproTxt, corregirTxt, titul2, tornaJugartxt, infoTxt, siTxtLb;

    public PanelFade fadeController;
    public List<Image> pestanyas;
    public List<Text> textos;
    public List<GameObject> contenedores;
    public List<GameObject> arrastrables;
    public List<GameObject> ordenReproduccion;

    public List<string> notas;
    public List<Sprite> images;
    public List<Sprite> imagesArrastrables;
    public List<AudioClip> sonidos;

    public AudioSource fail, falloLetra, snfDentro;
    public Sprite incog;
    #endregion

    /// <summary>
    /// Unit read from GameState in Start; it picks the note set in updateText and the tile layout
    /// in paintGame.
    /// </summary>
    private int localUnit;
    /// <summary>
    /// Number of slots dealt in a round: 3, 5 or 7, set by the difficulty buttons, so contenedores
    /// needs at least 7 entries.
    /// </summary>
    private int level;
    /// <summary>
    /// Number of slots hidden per round (1, 2 or 3); it must not exceed level, since paintGame
    /// keeps drawing slots until this many are hidden.
    /// </summary>
    private int bujeros;
    /// <summary>
    /// True while playAudioIE or corutineCorregir runs; playAudio, corregir and the three
    /// difficulty selectors return early while it is set.
    /// </summary>
    private bool block;

    // Start is called before the first frame update
    void Start()
    {
        localUnit = GameState.Instance.ActiveUserUnit;

        medioTxt.text = Utilities.getLocalizedMessage("medioTxt");
        facilTxt.text = Utilities.getLocalizedMessage("facilTxt");
        dificilTxt.text = Utilities.getLocalizedMessage("dificilTxt");
        reproTxt.text = Utilities.getLocalizedMessage("reproTxt");
        corregirTxt.text = Utilities.getLocalizedMessage("corregirTxt");
        titul2.text = Utilities.getLocalizedMessage("juegoTxt");
        tornaJugartxt.text = Utilities.getLocalizedMessage("tornarJugarTxtLb");
        siTxtLb.text = Utilities.getLocalizedMessage("siTxtLb");
        

        updateText();
        easySel();
    }

    /// <summary>
    /// Fills notas with the notes the unit has covered so far, each unit adding one more to the
    /// previous list, and sets the title; the order of notas must match images and sonidos, because
    /// paintGame indexes all three with the same random number.
    /// </summary>
    private void updateText() 
    {
        notas = new List<string>();

        switch (localUnit)
        {
            case 0:
            case 1:
                // English titles show only the unit's new note as a letter name, other languages
                // list every note covered so far.
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 1: B";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 1: si";
                }

                notas.Add("si");
                // The tile row is shifted right by 97 or 194 relative to its current position, so
                // the shift would pile up if this ran again; only Start calls this method.
                arrastrableContainer.transform.localPosition = new Vector3(arrastrableContainer.transform.localPosition.x + 97, arrastrableContainer.transform.localPosition.y, 0);
                break;
            case 2:
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 2: A";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 2: si, la";
                }

                notas.Add("si");
                notas.Add("la");
                arrastrableContainer.transform.localPosition = new Vector3(arrastrableContainer.transform.localPosition.x + 97, arrastrableContainer.transform.localPosition.y, 0);
                break;
            case 3:
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 3: G";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 3: si, la, sol";
                }

                notas.Add("si");
                notas.Add("la");
                notas.Add("sol");
                arrastrableContainer.transform.localPosition = new Vector3(arrastrableContainer.transform.localPosition.x + 97, arrastrableContainer.transform.localPosition.y, 0);
                break;
            case 4:
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 4: C'";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 4: si, la, sol, do";
                }

                notas.Add("si");
                notas.Add("la");
                notas.Add("sol");
                notas.Add("do");
                arrastrableContainer.transform.localPosition = new Vector3(arrastrableContainer.transform.localPosition.x + 194, arrastrableContainer.transform.localPosition.y, 0);
                break;
            case 5:
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 5: E";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 5: si, la, sol, do, mi";
                }

                notas.Add("si");
                notas.Add("la");
                notas.Add("sol");
                notas.Add("do");
                notas.Add("mi");
                arrastrableContainer.transform.localPosition = new Vector3(arrastrableContainer.transform.localPosition.x + 97, arrastrableContainer.transform.localPosition.y, 0);
                break;
            case 6:
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 6: F";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 6: si, la, sol, do, mi, fa";
                }

                notas.Add("si");
                notas.Add("la");
                notas.Add("sol");
                notas.Add("do");
                notas.Add("mi");
                notas.Add("fa");
                arrastrableContainer.transform.localPosition = new Vector3(arrastrableContainer.transform.localPosition.x + 194, arrastrableContainer.transform.localPosition.y, 0);
                break;
            case 7:
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 7: D";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 7: si, la, sol, do, mi, fa, re";
                }

                notas.Add("si");
                notas.Add("la");
                notas.Add("sol");
                notas.Add("do");
                notas.Add("mi");
                notas.Add("fa");
                notas.Add("re");
                arrastrableContainer.transform.localPosition = new Vector3(arrastrableContainer.transform.localPosition.x + 97, arrastrableContainer.transform.localPosition.y, 0);
                break;
            // Units 8 and 9 share the full eight-note set and leave the tile row where it is.
            case 8:
            case 9:
                if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 8: C";
                }
                else
                {
                    titulo.text = Utilities.getLocalizedMessage("unitatTxt") + " 8: si, la, sol, do, mi, fa, re, do'";
                }

                notas.Add("si");
                notas.Add("la");
                notas.Add("sol");
                notas.Add("do");
                notas.Add("mi");
                notas.Add("fa");
                notas.Add("re");
                notas.Add("do2");
                break;
            // Units outside 0 to 9 set no title and add no notes.
            default:
                break;
        }
    }

    /// <summary>
    /// Leaves the game by unloading its scene by name.
    /// </summary>
    public void goBack()
    {
        SceneManager.UnloadScene("JuegoNotas");
    }

    /// <summary>
    /// Dims every tab and label to the unselected look; the selector that calls it then repaints
    /// its own tab white and its label dark.
    /// </summary>
    private void desselect()
    {
        foreach (Text t in textos)
        {
            t.color = new Color(0,0,0,0.3f);
        }
        
        foreach (Image i in pestanyas)
        {
            i.color = new Color(179/255f,179/255f,179/255f,1);
        }
    }

    /// <summary>
    /// Ignored while a playback or check is running, so two sequences never play at once.
    /// </summary>
    public void playAudio()
    {
        if (block)
        {
            return;
        }

        StartCoroutine("playAudioIE");
    }

    /// <summary>
    /// Plays the active slots in ordenReproduccion order, pulsing each one up to 1.1 scale while
    /// its sound plays; each slot takes about 0.18 + 0.9 = 1.08 seconds, so an easy round of 3
    /// slots lasts about 3.24 seconds.
    /// </summary>
    IEnumerator playAudioIE()
    {
        block = true;
        for (int i = 0; i < ordenReproduccion.Count; i++)
        {
            if (ordenReproduccion[i].activeSelf)
            {
                iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.15f));
                ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().sonido.Play();
                yield return new WaitForSeconds(0.18f);
                iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f));
                yield return new WaitForSeconds(0.9f);
            }
        }
        // Only reached when the loop finishes; if paintGame stops this coroutine it clears block
        // itself instead.
        block = false;
        yield return 0;
    }

    /// <summary>
    /// Deals a new round: stops any playback, resets every slot to the unknown sprite, activates
    /// the first level slots, gives each a random note, hides bujeros of them and sets up the drag
    /// tiles.
    /// </summary>
    public void paintGame()
    {
        StopCoroutine("playAudioIE");
        block = false;
        corregirBtn.SetActive(false);

        // Reset runs on all containers, including ones about to be hidden, so no answer from a
        // larger previous round is left behind.
        foreach (GameObject g in contenedores)
        {
            g.GetComponent<PlaceholderJuegoNotasScript>().letsArrastrable = false;
            g.GetComponent<PlaceholderJuegoNotasScript>().letra = "";
            g.GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = "";
            g.GetComponent<PlaceholderJuegoNotasScript>().numImage = -1;
            g.GetComponent<PlaceholderJuegoNotasScript>().updateNota(incog, null);
            g.transform.localScale = new Vector3(1, 1, 1);
        }

        for (int i = 0; i < contenedores.Count; i++)
        {
            if (i < level)
            {
                contenedores[i].SetActive(true);
            } else
            {
                contenedores[i].SetActive(false);
            }
        }

        // Notes are drawn independently, so the same note can appear in several slots; letra and
        // letraArrastrada start equal, which counts a visible slot as already answered.
        for (int i = 0; i < level; i++)
        {
            int random = UnityEngine.Random.Range(0, notas.Count);
            contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().letra = notas[random];
            contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = notas[random];
            contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().updateNota(images[random], sonidos[random]);
            contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().numImage = random;
        }

        // Counts hidden slots; a slot is only hidden if its sprite is not already the unknown one,
        // so each draw hides a distinct slot, and the extra coin flip just skips some draws.
        int buraco = 0;

        do
        {
            int auxLetra = UnityEngine.Random.Range(0, 2);
            int auxIndex = UnityEngine.Random.Range(0, level);
            if (auxLetra == 1 && contenedores[auxIndex].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite != incog)
            {
                // A hidden slot keeps letra as the answer, clears letraArrastrada and becomes the
                // only kind of slot that accepts a dropped tile.
                contenedores[auxIndex].GetComponent<PlaceholderJuegoNotasScript>().letsArrastrable = true;
                contenedores[auxIndex].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = incog;
                contenedores[auxIndex].GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = "";
                buraco++;
            }
        } while (buraco < bujeros);

        // From unit 3 on, one tile is shown per note in notas, in the same order, and the rest are
        // hidden.
        for (int i = 0; i < arrastrables.Count; i++)
        {
            if (localUnit > 2)
            {
                if (i < notas.Count)
                {
                    arrastrables[i].SetActive(true);
                    arrastrables[i].GetComponent<ArrastrableJuegoNotasSript>().nota = notas[i];
                    arrastrables[i].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[i];
                }
                else
                {
                    arrastrables[i].SetActive(false);
                }
            }
            else
            {
                // For units up to 2 the same three tiles are set on every pass of the loop:
                // notas[0], "la" and "sol", with tiles 3 to 7 hidden, so arrastrables needs at
                // least 8 entries.
                arrastrables[0].SetActive(true);
                arrastrables[0].GetComponent<ArrastrableJuegoNotasSript>().nota = notas[0];
                arrastrables[0].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[0];

                arrastrables[1].SetActive(true);
                arrastrables[1].GetComponent<ArrastrableJuegoNotasSript>().nota = "la";
                arrastrables[1].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[1];

                arrastrables[2].SetActive(true);
                arrastrables[2].GetComponent<ArrastrableJuegoNotasSript>().nota = "sol";
                arrastrables[2].GetComponent<ArrastrableJuegoNotasSript>().letra.sprite = imagesArrastrables[2];

                arrastrables[3].SetActive(false);
                arrastrables[4].SetActive(false);
                arrastrables[5].SetActive(false);
                arrastrables[6].SetActive(false);
                arrastrables[7].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Easy: 3 slots with 1 gap. Like medSel and hardSel, it is ignored while block is set and
    /// deals a new round at once.
    /// </summary>
    public void easySel()
    {
        if (block)
        {
            return;
        }
        level = 3;
        desselect();
        pestanyas[0].color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1);
        textos[0].color = new Color(26/255f, 26 / 255f, 26 / 255f, 1);
        bujeros = 1;

        paintGame();
    }

    public void medSel()
    {
        if (block)
        {
            return;
        }
        level = 5;
        desselect();
        pestanyas[1].color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1);
        textos[1].color = new Color(26 / 255f, 26 / 255f, 26 / 255f, 1);
        bujeros = 2;

        paintGame();
    }

    public void hardSel()
    {
        if (block)
        {
            return;
        }
        level = 7;
        desselect();
        pestanyas[2].color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1);
        textos[2].color = new Color(26 / 255f, 26 / 255f, 26 / 255f, 1);
        bujeros = 3;

        paintGame();
    }

    /// <summary>
    /// Shows the info panel if hidden and hides it if shown.
    /// </summary>
    public void toggleInfo()
    {
        if (info.activeSelf)
        {
            info.SetActive(false);
        }
        else
        {
            info.SetActive(true);
        }
    }

    /// <summary>
    /// Called with a dropped tile; every open slot whose hit box holds the tile's position takes
    /// the tile's sprite and note, so overlapping slots would all be filled and the success sound
    /// plays once per match.
    /// </summary>
    public void checkArrastrables(GameObject arrastrable)
    {
        bool encuadrado = false;
        foreach (GameObject aux in contenedores)
        {
            Vector2 pointerPos = arrastrable.transform.position;

            if (aux.GetComponent<PlaceholderJuegoNotasScript>().letsArrastrable && IsPointInRT(pointerPos, aux))
            {
                aux.GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = arrastrable.GetComponent<ArrastrableJuegoNotasSript>().letra.sprite;
                aux.GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada = arrastrable.GetComponent<ArrastrableJuegoNotasSript>().nota;
                encuadrado = true;
                snfDentro.Play();
            }
        }
        // The fail sound plays only when the tile landed in no open slot.
        if (!encuadrado)
        {
            fail.Play();
        }
    }

    /// <summary>
    /// Hit box centred on the slot, half its rect width wide and half its height tall, extended 100
    /// upward; for a slot at x 500 with width 200, x must lie between 450 and 550.
    /// </summary>
    private bool IsPointInRT(Vector2 point, GameObject aux)
    {
        float leftX = (aux.transform.position.x - aux.GetComponent<RectTransform>().rect.width / 4);
        float rightX = (aux.transform.position.x + aux.GetComponent<RectTransform>().rect.width / 4);
        float topY = (aux.transform.position.y + aux.GetComponent<RectTransform>().rect.height / 4);
        float botY = (aux.transform.position.y - aux.GetComponent<RectTransform>().rect.height / 4);

        if ((point.x >= leftX && point.x <= rightX && point.y >= botY && point.y <= topY + 100))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Each frame the check button is shown only when no active slot still shows the unknown
    /// sprite; with no active slots it is shown.
    /// </summary>
    private void Update()
    {
        bool todoPintado = true;
        for (int i = 0; i < contenedores.Count; i++)
        {
            if (contenedores[i].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite == incog && contenedores[i].activeSelf)
            {
                todoPintado = false;
            }
        }

        if (todoPintado)
        {
            corregirBtn.SetActive(true);
        }
        else
        {
            corregirBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Sets block before starting the check so a second press, playback or difficulty change is
    /// refused until it ends.
    /// </summary>
    public void corregir()
    {
        if (block) return;
        block = true;
        StartCoroutine(corutineCorregir());
    }

    /// <summary>
    /// Walks the active slots in playback order: a wrong slot pulses, plays the error sound and
    /// goes back to the unknown sprite, a right slot shows its true image and plays its note, with
    /// about 1.08 seconds per slot.
    /// </summary>
    IEnumerator corutineCorregir()
    {
        StopCoroutine("playAudioIE");
        bool bien = true;
        
        for (int i = 0; i < ordenReproduccion.Count; i++)
        {
            if (ordenReproduccion[i].activeSelf)
            {
                if (!ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().letra.Equals(ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().letraArrastrada))
                {
                    iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.15f));
                    falloLetra.Play();
                    yield return new WaitForSeconds(0.18f);
                    // Resetting the sprite makes Update hide the check button until this slot is
                    // filled again.
                    ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = incog;
                    iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f));
                    
                    bien = false;
                }
                else
                {
                    // numImage is the random index chosen in paintGame, so this shows the correct
                    // note's image even where a tile was dropped.
                    ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().imgletra.sprite = images[ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().numImage];
                    iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.15f));
                    ordenReproduccion[i].GetComponent<PlaceholderJuegoNotasScript>().sonido.Play();
                    yield return new WaitForSeconds(0.18f);
                    iTween.ScaleTo(ordenReproduccion[i].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f));

                }
                yield return new WaitForSeconds(0.9f);
            }
        }

        // A final pause lets the last note finish before the round is judged.
        yield return new WaitForSeconds(0.9f);

        // Only a fully correct answer deals a new round and shows the success panel; otherwise the
        // corrected slots stay as they are for another try.
        if (bien)
        {
            paintGame();
            exito.SetActive(true);
        }

        block = false;
    }

    /// <summary>
    /// Hides the success panel; the new round was already dealt by the check.
    /// </summary>
    public void closeExisto()
    {
        exito.SetActive(false);
    }
}
