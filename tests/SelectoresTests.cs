/*
 * Loads the edition chooser and the level chooser and drives their buttons. It then checks the
 * saved edition and the scene events, and that a level needs both a purchase and a download. It
 * also covers the shop login and logout and the update checks. Edicion saves an edition before a
 * scene loads, and Sql inserts the purchase and download rows a level needs. The web checks read
 * files placed under the web root.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The edition chooser (VersionesScene2) and the level chooser with its shop login (AgeSelectorScene).
/// </summary>
public class SelectoresTests : Escenario {
    /// <summary>
    /// Saving the edition through updateLanguaje lets the level chooser find one, so it stays open
    /// instead of moving on to VersionesScene2.
    /// </summary>
    void Edicion(string edicion) {
        GameState.Instance.ActiveUserLanguaje = edicion;
        new DBManager().updateLanguaje();
    }

    [Fact]
    public void AProvinceTapMarksOnlyIt() {
        Cargar("VersionesScene2");
        LanguajeSelectorScript s = Uno<LanguajeSelectorScript>();
        // Tapping a second province unmarks the first: only index 2 ends with the selected sprite,
        // and the Spanish menu is shown.
        s.tocadaProvincia(s.listaProvincias[1]);
        s.tocadaProvincia(s.listaProvincias[2]);
        Assert.Equal(new[] { s.provinciaUnSel, s.provinciaUnSel, s.provinciaSel, s.provinciaUnSel }, s.listaProvincias.Select(p => p.GetComponent<Image>().sprite));
        Assert.True(s.menuEsp.activeSelf);
    }

    [Theory]
    [InlineData("valBtn", "VAL")]
    [InlineData("castBtn", "ES_VAL")]
    [InlineData("englBtn", "EN")]
    [InlineData("espanyolSeleccionado", "ES_ES")]
    public void AnEditionButtonSavesTheEditionAndOpensTheLevels(string boton, string edicion) {
        GameState.Instance.ActiveUserLanguaje = "undefined";
        Cargar("VersionesScene2");
        LanguajeSelectorScript s = Uno<LanguajeSelectorScript>();
        // The button method is looked up by name. A method with a parameter receives s.valenciano,
        // and a method without one gets no arguments.
        MethodInfo m = typeof(LanguajeSelectorScript).GetMethod(boton);
        m.Invoke(s, m.GetParameters().Length == 0 ? null : new object[] { s.valenciano });
        Engine.Frame();
        // Each button stores its edition, read back through getLanguaje, and then opens the level
        // chooser.
        Assert.Equal(edicion, new DBManager().getLanguaje());
        Assert.Contains("scene AgeSelectorScene", Engine.Events);
    }

    [Fact]
    public void AFirstStartOpensTheEditionChooser() {
        // With no saved edition, the level chooser moves on to VersionesScene2, whose title then
        // reads "Escoge versión".
        Cargar("AgeSelectorScene");
        Engine.Frame();
        Assert.Contains("scene VersionesScene2", Engine.Events);
        Assert.Equal("Escoge versión", Uno<LanguajeSelectorScript>().titulo.text);
    }

    [Theory]
    [InlineData("VAL", "Tria versió", true)]
    [InlineData("ES_ES", "Elige versión", false)]
    public void ASavedEditionShowsItsTextsAndLevels(string edicion, string titulo, bool nivel2) {
        // VAL shows level 2's demo button; ES_ES hides it and shows inhabilito2 instead.
        Edicion(edicion);
        Cargar("AgeSelectorScene");
        AgeSelectorScript s = Uno<AgeSelectorScript>();
        Assert.Equal(titulo, s.eligeVer.text);
        Assert.True(s.btnsDemo[0].activeSelf);
        Assert.Equal(nivel2, s.btnsDemo[1].activeSelf);
        Assert.Equal(!nivel2, s.inhabilito2.activeSelf);
    }

    [Fact]
    public void ALevelOpensOnlyWhenPurchasedAndDownloaded() {
        Edicion("VAL");
        Cargar("AgeSelectorScene");
        AgeSelectorScript s = Uno<AgeSelectorScript>();
        // With no purchase, level 1 shows the download panel.
        s.goNivel(1);
        Assert.True(s.downloadPanel.activeSelf);
        s.downloadPanel.SetActive(false);
        // A purchase row for the first ISBN without a Cuaderno row still ends at the download
        // panel. It hides level 1's demo button and does not open the viewer.
        Sql("INSERT INTO LibroComprado (isbn, expiration, idDetail) VALUES (?, '', '7')", IdentificadoresAppScript.getIsbns()[0]);
        s.goNivel(1);
        Engine.Frame();
        Assert.True(s.downloadPanel.activeSelf);
        Assert.False(s.btnsDemo[0].activeSelf);
        Assert.DoesNotContain("scene PrinvipalViewerScene", Engine.Events);

        s.downloadPanel.SetActive(false);
        // With both rows, level 1 opens the viewer and sets the age to 1.
        Sql("INSERT INTO Cuaderno (code, version) VALUES ('1_VAL', 1)");
        s.goNivel(1);
        Engine.Frame();
        Assert.Contains("scene PrinvipalViewerScene", Engine.Events);
        Assert.Equal(1, GameState.Instance.ActiveUserAge);
    }

    [Fact]
    public void TheLicenceServerRefusesALogin() {
        Edicion("VAL");
        Cargar("AgeSelectorScene");
        AgeSelectorScript s = Uno<AgeSelectorScript>();
        s.goUser();
        Assert.True(s.userPanel.activeSelf);
        s.mail.text = "ana@example.org";
        s.password.text = "secreto";
        // The login is refused. After 1 of run time the panel text contains "refused". After 4
        // more the state panel hides, no user is saved and the button shows the login label.
        s.login();
        Engine.Run(1);
        Assert.Contains("refused", s.textPanelState.text);
        Engine.Run(4);
        Assert.False(s.userPanelState.activeSelf);
        Assert.Null(new DBManager().getCurrentUser());
        Assert.Equal("Iniciar sessió", s.userTxt.text);
    }

    [Fact]
    public void LogoutForgetsTheUserAndTheirBooks() {
        Edicion("VAL");
        DBManager db = new DBManager();
        // A saved user and purchase make the chooser show the user's name. goUser then logs out,
        // clearing the user and every purchase.
        db.saveUser(new CurrentUser { name = "ana", email = "ana@example.org", pass = "secreto", version = "VAL" });
        db.saveLibroComprado(IdentificadoresAppScript.getIsbns()[0], "", "7");
        Cargar("AgeSelectorScene");
        AgeSelectorScript s = Uno<AgeSelectorScript>();
        Assert.Equal("ana", s.userTxt.text);
        s.goUser();
        Engine.Run(0.5f);
        Assert.Null(db.getCurrentUser());
        Assert.Empty(db.getProducts());
        Assert.Equal("Iniciar sessió", s.userTxt.text);
    }

    [Theory]
    [InlineData("2", false)]
    [InlineData("1", true)]
    public void ANewerBookOnTheWebDeletesTheSavedOne(string version, bool guardado) {
        Edicion("VAL");
        Sql("INSERT INTO Cuaderno (code, version) VALUES ('1_VAL', 1)");
        Libro("libro.pdf", "pdf");
        // Book1.json under the web root holds the web version for VAL. Against the stored version
        // 1, "2" deletes datos/1_VAL and "1" keeps it.
        string json = Path.Combine(web, "updates.example", "Lantatra", "VAL", "Book1.json");
        Directory.CreateDirectory(Path.GetDirectoryName(json));
        File.WriteAllText(json, version);
        // The base class starts every test offline; this test turns the internet flag on.
        GameState.Instance.HasInternet = true;
        Cargar("AgeSelectorScene");
        Engine.Frame();
        Assert.Equal(guardado, Directory.Exists(Path.Combine(datos, "1_VAL")));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheContentCheckTurnsItselfOff(bool hayLista) {
        Edicion("VAL");
        if (hayLista) {
            Directory.CreateDirectory(Path.Combine(web, "updates.example"));
            File.WriteAllText(Path.Combine(web, "updates.example", "Lantatra.json"), "{ \"1_VAL\": \"2\" }");
        }
        // Whether or not the list file exists, ComprobarActualizaciones is present right after the
        // load and gone one frame later.
        Cargar("AgeSelectorScene");
        Assert.NotNull(GameObject.Find("ComprobarActualizaciones"));
        Engine.Frame();
        Assert.Null(GameObject.Find("ComprobarActualizaciones"));
    }

    [Fact]
    public void SixDeleteTapsWipeTheDataFolder() {
        Edicion("VAL");
        Cargar("AgeSelectorScene");
        AgeSelectorScript s = Uno<AgeSelectorScript>();
        // Five delete taps leave the data folder in place; the sixth deletes it and logs a quit
        // event.
        for (int i = 0; i < 5; i++) s.delete();
        Assert.True(Directory.Exists(datos));
        s.delete();
        Assert.False(Directory.Exists(datos));
        Assert.Contains("quit", Engine.Events);
    }
}
