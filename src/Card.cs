/// <summary>
/// An interactive card of a book: its folder, named by its ficha (e.g. 12F3), and its activity type.
/// </summary>
public class Card {
    public string FolderName;
    public string Type;
}
