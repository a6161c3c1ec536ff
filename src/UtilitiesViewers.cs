using System.Collections.Generic;
using System.IO;

public class UtilitiesViewers {
    /// <summary>
    /// The notebook's cards: each is a folder holding type.txt with its activity type.
    /// </summary>
    public static Card[] AgileGetCardsForWorkBook(Notebook notebook) {
        List<Card> cards = new List<Card>();
        foreach (string folder in Directory.GetDirectories(notebook.FolderLocation)) {
            Card card = new Card();
            card.FolderName = Path.GetFileName(folder);
            card.Type = File.ReadAllText(Path.Combine(folder, "type.txt")).Trim();
            cards.Add(card);
        }
        return cards.ToArray();
    }
}
