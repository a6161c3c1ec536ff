/*
 * Lets a note tile be dragged with the pointer, playing the click clip on pickup and handing the
 * tile to the parent game's check on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ArrastrableJuegoNotasSript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public AudioClip click;
    public AudioClip bounce;
    public Image letra;

    public string nota;

    public JuegoNotasScript parent;

    Vector3 posIni;

    public void OnBeginDrag(PointerEventData eventData)
    {
        GetComponent<AudioSource>().clip = click;
        GetComponent<AudioSource>().Play();

        posIni = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("OnEndDrag");
        parent.checkArrastrables(gameObject);

        // Set after the parent's check returns, so the tile always ends back at its pickup
        // position, never where it was dropped.
        transform.position = posIni;
    }
}
