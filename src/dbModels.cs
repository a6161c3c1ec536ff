/// <summary>
/// Rows of DBManager's tables.
/// </summary>
public class CurrentUser {
    public string name { get; set; }
    public string email { get; set; }
    public string pass { get; set; }
    public string version { get; set; }
}

/// <summary>
/// A book the shop confirmed for this device; idDetail is its order line.
/// </summary>
public class Metronomo {
    public string idDetail { get; set; }
}

public class Puntuacion {
    public int Stars { get; set; }
}
