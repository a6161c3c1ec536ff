using UnityEngine;

/// <summary>
/// A downloadable content item of the content list (ComprobarActualizacionesScript).
/// </summary>
public class ItemDescargableScript : MonoBehaviour {
}
