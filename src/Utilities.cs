using System.Collections;
using System.IO;
using MiniJSON;

public class Utilities {
    static IDictionary mensajes;

    /// <summary>
    /// The text of the key in the edition's language: Castilian for ES_VAL and ES_ES, Valencian for VAL,
    /// English for EN. The texts are in mensajes.json.
    /// </summary>
    public static string getLocalizedMessage(string key) {
        if (mensajes == null) {
            using (StreamReader reader = new StreamReader(typeof(Utilities).Assembly.GetManifestResourceStream("mensajes.json"))) {
                mensajes = (IDictionary)Json.Deserialize(reader.ReadToEnd());
            }
        }
        string languaje = GameState.Instance.ActiveUserLanguaje;
        string idioma = "ES";
        if (languaje.Contains("EN")) {
            idioma = "EN";
        } else if (languaje.Contains("VAL") && !languaje.Contains("ES")) {
            idioma = "VAL";
        }
        return (string)((IDictionary)mensajes[key])[idioma];
    }
}
