/*
 * Serves as both an answer slot and a draggable thumbnail. When arrastrar is set, starting a drag
 * clones this object under the controller's panel, and dragging moves the clone to the pointer.
 * Releasing hands the clone to the controller's checkArrastrables and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class PlaceholderJuegoPreludiScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image instrumento;
    public AudioSource sonido;
    public cartaJuego solucion;
    public ControllerJuegoPreludiScript parent;
    GameObject aux;
    public bool arrastrar;
    public bool acierto, solucionado;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void pulsado()
    {
        aux = Instantiate(gameObject);
        aux.transform.SetParent(parent.pestanyaEfecto.transform, false);
        aux.GetComponent<Image>().SetNativeSize();
        aux.GetComponent<PlaceholderJuegoPreludiScript>().enabled = false;
    }
    public void up()
    {
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!arrastrar)
            return;
        Debug.Log("OnDrag");
        // Pointer moves are ignored when no clone exists.
        if (aux == null)
            return;
        aux.transform.position = eventData.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!arrastrar)
            return;
        // The clone's copy of this script is disabled so the clone doesn't run drag handling of
        // its own.
        aux = Instantiate(gameObject);
        aux.transform.SetParent(parent.pestanyaEfecto.transform, false);
        aux.GetComponent<Image>().SetNativeSize();
        aux.GetComponent<PlaceholderJuegoPreludiScript>().enabled = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!arrastrar)
            return;
        Debug.Log("OnEndDrag");
        parent.checkArrastrables(aux);
        DestroyImmediate(aux);
    }
}
