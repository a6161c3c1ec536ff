/*
 * Gives each test a fresh start of the player and tears it down again. The constructor makes a
 * unique temporary root holding a data folder and a web root, publishes both through environment
 * variables, resets the engine, registers the scenes and sets a fixed user in GameState.Instance.
 * Dispose resets the engine and deletes the root. The helpers load a scene, find objects by type,
 * write files into the open book's folder, build blank PDFs and run SQL on the data database.
 * Parallel tests are turned off because the environment variables and GameState.Instance are
 * shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the player for each test: its own data folder and web root, the example's scenes.
/// </summary>
public abstract class Escenario : IDisposable {
    /// <summary>
    /// Both folders sit under one random root, so two tests never share files.
    /// </summary>
    protected readonly string datos, web;
    // A 4x2 PNG.
    protected static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAYAAAB/qH1jAAAAEklEQVR4nGP4z8DwHxkzoAsAAA8hD/EEN8afAAAAAElFTkSuQmCC");

    protected Escenario() {
        string raiz = Path.Combine(Path.GetTempPath(), "pruebas-" + Guid.NewGuid().ToString("N"));
        datos = Path.Combine(raiz, "datos");
        web = Path.Combine(raiz, "web");
        // Only the web root is created here; Libro creates the book folders under datos as it
        // needs them.
        Directory.CreateDirectory(web);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", datos);
        Environment.SetEnvironmentVariable("WEB_ROOT", web);
        Engine.Reset();
        Escenas.Registrar();
        // The default user is edition VAL, age 1, unit 0, page 0, offline; tests change these
        // before they load a scene.
        GameState.Instance.ActiveUserLanguaje = "VAL";
        GameState.Instance.ActiveUserAge = 1;
        GameState.Instance.ActiveUserUnit = 0;
        GameState.Instance.CurrentPageBookSelected = 0;
        GameState.Instance.HasInternet = false;
    }

    public void Dispose() {
        Engine.Reset();
        // Deleting the parent of datos removes the whole root, the web root included; the delete
        // is recursive so leftover files do not stop it.
        Directory.Delete(Path.GetDirectoryName(datos), true);
    }

    /// <summary>
    /// Two frames follow the load before the test inspects the scene's objects.
    /// </summary>
    protected static void Cargar(string escena) {
        SceneManager.LoadScene(escena);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Single throws unless exactly one object of type T exists, so a missing or duplicated object
    /// fails the test.
    /// </summary>
    protected static T Uno<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Single();
    protected static T[] Todos<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>A file of the open book's folder (datos/age_edition).</summary>
    protected string Libro(string nombre, byte[] contenido) {
        // For age 1 and edition VAL, "uno.png" is written to datos/1_VAL/uno.png; nested names
        // such as 12/12F3/type.txt get their folders from the next line.
        string path = Path.Combine(datos, GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje, nombre);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, contenido);
        return path;
    }

    protected string Libro(string nombre, string texto) => Libro(nombre, System.Text.Encoding.UTF8.GetBytes(texto));

    /// <summary>
    /// Builds a PdfPig document of empty A4 pages, so the viewer's page count equals paginas.
    /// </summary>
    protected static byte[] Pdf(int paginas) {
        PdfDocumentBuilder builder = new PdfDocumentBuilder();
        for (int i = 0; i < paginas; i++) builder.AddPage(PageSize.A4);
        return builder.Build();
    }

    /// <summary>Rows the shop or the book download would have saved: the test's own setup.</summary>
    protected void Sql(string sql, params object[] args) {
        // A DBManager is built before the direct connection opens datos/datos.db; the instance
        // itself is not kept.
        new DBManager();
        SQLite4Unity3d.SQLiteConnection db = new SQLite4Unity3d.SQLiteConnection(Path.Combine(datos, "datos.db"));
        db.Execute(sql, args);
        db.Close();
    }
}
