/// <summary>
/// Pentagram image panel of a book page; it shows its activity as OrquestaScript does.
/// </summary>
public class ImagenPentagramaScript : OrquestaScript {
}
