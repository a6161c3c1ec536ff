using UnityEngine;

/// <summary>
/// Where each unit of the book starts, and the colours of each age. Spreads start at even pages.
/// </summary>
public class IndexesScript : MonoBehaviour {
    // First page of each unit; age 1 has units 0 ("P") to 9 ("A"), age 2 units 0 to 6.
    static readonly int[] paginasEdad1 = { 2, 4, 10, 16, 22, 28, 34, 40, 46, 52 };
    static readonly int[] paginasEdad2 = { 2, 4, 12, 20, 28, 36, 44 };

    static int[] paginas() {
        return GameState.Instance.ActiveUserAge == 1 ? paginasEdad1 : paginasEdad2;
    }

    public int getPageForUnit(int unit) {
        return paginas()[unit];
    }

    /// <summary>
    /// Sets the active unit to the one holding the page; pages before the first unit belong to unit 0.
    /// </summary>
    public void getUnitForPage(int page) {
        int[] inicios = paginas();
        int unit = 0;
        for (int i = 0; i < inicios.Length; i++) {
            if (page >= inicios[i]) {
                unit = i;
            }
        }
        GameState.Instance.ActiveUserUnit = unit;
    }

    // The same colours as the index screen (IndexPlaceholderScript).
    public static Color getPenstanyaColor() {
        switch (GameState.Instance.ActiveUserAge) {
            case 1: return new Color(0f / 255f, 176f / 255f, 163f / 255f, 1);
            case 2: return new Color(227f / 255f, 136f / 255f, 158f / 255f, 1);
            case 3: return new Color(36f / 255f, 182f / 255f, 198f / 255f, 1);
            case 4: return new Color(130f / 255f, 187f / 255f, 73f / 255f, 1);
            case 5: return new Color(226f / 255f, 197f / 255f, 151f / 255f, 1);
            case 6: return new Color(109f / 255f, 214f / 255f, 218f / 255f, 1);
            default: return Color.white;
        }
    }

    // The games' colours: the age's title colour and its light colour (DownBarScript, UpperBarScript).
    public static Color getColorJuego1() {
        if (GameState.Instance.ActiveUserAge == 1)
            return new Color(240f / 255f, 146f / 255f, 38f / 255f, 1);
        return new Color(76f / 255f, 74f / 255f, 90f / 255f, 1);
    }

    public static Color getColorJuego2() {
        if (GameState.Instance.ActiveUserAge == 1)
            return new Color(241f / 255f, 236f / 255f, 210f / 255f, 1);
        return new Color(124f / 255f, 202f / 255f, 200f / 255f, 1);
    }

    /// <summary>
    /// Cards dealt in a round of the instruments game: the 5 slots of the hard level and one more.
    /// </summary>
    public static int numRespuestas() {
        return 6;
    }
}
