/*
 * Holds one note slot's expected note, the note dropped on it, its image and sound; cartaJuego
 * pairs a sprite with a clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaceholderJuegoNotasScript : MonoBehaviour
{
    public string letra;
    public string letraArrastrada;
    public int numImage = -1;

    public Image imgletra;
    public AudioSource sonido;
    public bool letsArrastrable;

    public void updateNota(Sprite img, AudioClip audio)
    {
        imgletra.sprite = img;
        sonido.clip = audio;
    }
}

[System.Serializable]
public class cartaJuego
{
    public Sprite img;
    public AudioClip sndClip;
}
