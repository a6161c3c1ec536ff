/// <summary>
/// A book's notebook of interactive cards: a folder of the book.
/// </summary>
public class Notebook {
    public string FolderLocation;
}
