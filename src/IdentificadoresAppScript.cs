/// <summary>
/// The ISBNs of the books the app opens: level 1, then level 2.
/// </summary>
public class IdentificadoresAppScript {
    static readonly string[] isbns = { "9780000000011", "9780000000028" };

    public static string[] getIsbns() {
        return isbns;
    }
}
