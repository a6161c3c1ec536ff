/// <summary>
/// Images panel of a book page; it shows its activity as OrquestaScript does.
/// </summary>
public class ImagenesActivityScript : OrquestaScript {
}
