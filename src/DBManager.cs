using System.Collections.Generic;
using System.IO;
using SQLite4Unity3d;
using UnityEngine;

/// <summary>
/// The app's database in the data folder: the chosen edition, the logged user, the books the shop
/// confirmed for this device, the downloaded books and the activities' scores.
/// </summary>
public class DBManager {
    SQLiteConnection db;

    public DBManager() {
        Directory.CreateDirectory(Application.persistentDataPath);
        db = new SQLiteConnection(Path.Combine(Application.persistentDataPath, "datos.db"));
        db.Execute("CREATE TABLE IF NOT EXISTS Languaje (id INTEGER PRIMARY KEY, languaje TEXT)");
        db.Execute("CREATE TABLE IF NOT EXISTS CurrentUser (name TEXT, email TEXT, pass TEXT, version TEXT)");
        db.Execute("CREATE TABLE IF NOT EXISTS LibroComprado (isbn TEXT PRIMARY KEY, expiration TEXT, idDetail TEXT)");
        db.Execute("CREATE TABLE IF NOT EXISTS Cuaderno (code TEXT PRIMARY KEY, version INTEGER)");
        db.Execute("CREATE TABLE IF NOT EXISTS Puntuacion (notebookCode TEXT, ficha TEXT, Stars INTEGER)");
    }

    /// <summary>
    /// The saved edition, or "undefined" when none is saved.
    /// </summary>
    public string getLanguaje() {
        return db.ExecuteScalar<string>("SELECT languaje FROM Languaje WHERE id = 1") ?? "undefined";
    }

    public void updateLanguaje() {
        db.Execute("INSERT OR REPLACE INTO Languaje (id, languaje) VALUES (1, ?)", GameState.Instance.ActiveUserLanguaje);
    }

    public CurrentUser getCurrentUser() {
        List<CurrentUser> users = db.Query<CurrentUser>("SELECT name, email, pass, version FROM CurrentUser");
        return users.Count > 0 ? users[0] : null;
    }

    public void saveUser(CurrentUser user) {
        quitUser();
        db.Execute("INSERT INTO CurrentUser (name, email, pass, version) VALUES (?, ?, ?, ?)", user.name, user.email, user.pass, user.version);
    }

    public void quitUser() {
        db.Execute("DELETE FROM CurrentUser");
    }

    public void saveLibroComprado(string isbn, string expiration, string idDetail) {
        db.Execute("INSERT OR REPLACE INTO LibroComprado (isbn, expiration, idDetail) VALUES (?, ?, ?)", isbn, expiration, idDetail);
    }

    /// <summary>
    /// True only when the shop confirmed the book for this device: a saved row.
    /// </summary>
    public bool isPurchased(string isbn) {
        return db.ExecuteScalar<int>("SELECT COUNT(*) FROM LibroComprado WHERE isbn = ?", isbn) > 0;
    }

    public List<Metronomo> getProducts() {
        return db.Query<Metronomo>("SELECT idDetail FROM LibroComprado");
    }

    public void deleteProduct(string isbn) {
        db.Execute("DELETE FROM LibroComprado WHERE isbn = ?", isbn);
    }

    public void deleteAllProducts() {
        db.Execute("DELETE FROM LibroComprado");
    }

    /// <summary>
    /// code is level and edition, e.g. "2_VAL".
    /// </summary>
    public bool isDownloadedCuaderno(string code) {
        return db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cuaderno WHERE code = ?", code) > 0;
    }

    /// <summary>
    /// True when the saved book is older than the version given.
    /// </summary>
    public bool shouldUpdateCuaderno(string code, int version) {
        return db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cuaderno WHERE code = ? AND version < ?", code, version) > 0;
    }

    /// <summary>
    /// The saved stars of a card, 0 when none are saved.
    /// </summary>
    public Puntuacion getScore(string notebookCode, string ficha) {
        List<Puntuacion> scores = db.Query<Puntuacion>("SELECT Stars FROM Puntuacion WHERE notebookCode = ? AND ficha = ?", notebookCode, ficha);
        return scores.Count > 0 ? scores[0] : new Puntuacion();
    }

    public void deleteREcordsUser() {
        db.Execute("DELETE FROM Puntuacion");
    }
}
