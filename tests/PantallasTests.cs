/*
 * Loads the screens that the viewer's activities open and checks what each builds from its data.
 * The karaoke and pentagram video screens read a song dictionary from GameState.Instance.GameData.
 * The legend is a prefab that depends on age, and the activities list reads the book's
 * ejercicios.json and a score row. Closing actions are checked through the events and the objects
 * left after the engine runs past their transitions.
 */
using System.Collections;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The screens an activity opens: karaoke, pentagram videos, the pentagram scene, the legend and the
/// interactive activities list.
/// </summary>
public class PantallasTests : Escenario {
    /// <summary>
    /// Parses a tipo 1 song with the given pistas entries spliced into the JSON; the Uno background
    /// names uno.png, which tests write as the 4-pixel-wide PNG.
    /// </summary>
    static IDictionary Cancion(string pistas) => (IDictionary)Json.Deserialize(
        "{ \"tipo\": \"1\", \"titulo\": \"La vaca\", \"subTitulo\": \"popular\", \"fondo\": \"f.png\", \"pistas\": { " + pistas + " }, \"fondos\": { \"Uno\": \"uno.png\", \"Dos\": \"dos.png\" } }");

    /// <summary>
    /// The tint of an unselected tab: 119/255 on each channel.
    /// </summary>
    static readonly Color gris = new Color(0.46666667f, 0.46666667f, 0.46666667f, 1);

    [Fact]
    public void TheKaraokeScreenBuildsATabPerTrackAndPlaysTheChosenOne() {
        Libro("uno.png", png);
        GameState.Instance.GameData = Cancion("\"Uno\": \"v/uno.ogv\", \"Dos\": \"v/dos.ogv\"");
        Cargar("VideoKaraokeScene");
        VideoKaraokeScript s = Uno<VideoKaraokeScript>();
        Assert.Equal("La vaca", s.tituloCancion.text);
        // Sorting by title in descending order puts Uno before Dos whatever order the objects are
        // found in. The first track starts white, meaning selected, and the other grey.
        PestanyaVideoKaraokeScript[] tabs = Todos<PestanyaVideoKaraokeScript>().OrderByDescending(t => t.tituloPestanya.text).ToArray();
        Assert.Equal(new[] { "Uno", "Dos" }, tabs.Select(t => t.tituloPestanya.text));
        Assert.Equal((Color.white, gris), (tabs[0].pestanyaImg.color, tabs[1].pestanyaImg.color));
        // The placeholder shows the Uno background, the test PNG that is 4 pixels wide.
        Assert.Equal(4, s.placeholder.texture.width);

        // Choosing Dos swaps the colours. Play then asks for the Dos track from datos/1_VAL, with
        // its .ogv name changed to .mp4.
        tabs[1].loadThisSong();
        Assert.Equal((gris, Color.white), (tabs[0].pestanyaImg.color, tabs[1].pestanyaImg.color));
        s.tooglePlay();
        Assert.Contains("movie file:///" + datos + "/1_VAL/v/dos.mp4", Engine.Events);
        s.closeActivityLineat();
        // Closing runs a timed transition, and 0.8 of run time is enough for the unload event.
        Engine.Run(0.8f);
        Assert.Contains("unload VideoKaraokeScene", Engine.Events);
    }

    [Theory]
    [InlineData("\"Uno\": \"v/uno.ogv\"", 0)]
    [InlineData("\"Uno\": \"v/uno.ogv\", \"Dos\": \"v/dos.ogv\"", 2)]
    public void ThePentagramScreenHidesALoneTrackTab(string pistas, int pestanyas) {
        Libro("uno.png", png);
        GameState.Instance.GameData = Cancion(pistas);
        Cargar("VideoPentagramaScene");
        Engine.Frame();
        // One track gives no tabs, and two tracks give one tab each; the extra frame before
        // counting lets the tabs be built.
        Assert.Equal(pestanyas, Todos<PestanyaVideoPentagramaScript>().Length);
        Assert.Equal(4, Uno<VideoPentagramaScript>().placeholder.texture.width);
    }

    [Fact]
    public void ThePentagramSceneShowsItsTitleAndGoesBack() {
        Cargar("PentagramaScene");
        PentagramaScript s = Uno<PentagramaScript>();
        Assert.Equal("PENTAGRAMA", s.titulo.text);
        s.atras();
        Engine.Frame();
        Assert.Contains("scene PrinvipalViewerScene", Engine.Events);
    }

    [Theory]
    [InlineData(2, "Mapa")]
    [InlineData(1, "Orquestra")]
    public void TheLegendShowsTheAgesTextsAndCloses(int edad, string mapa) {
        GameState.Instance.ActiveUserAge = edad;
        // The legend is a prefab instantiated directly, not a scene. Its map text is Orquestra for
        // age 1 and Mapa for age 2.
        Object.Instantiate(Resources.Load("Prefabs/Leyenda2", typeof(GameObject)));
        Engine.Frame();
        LeyendaLantatra2Script s = Uno<LeyendaLantatra2Script>();
        Assert.Equal((mapa, "Llegenda"), (s.mapaMuniTxt.text, s.tituloTxt.text));
        Assert.Equal(1f, s.pestanyaEfecto.transform.localScale.x);
        s.closeActivityLineat();
        Engine.Run(0.8f);
        // After closing and 0.8 of run time, no legend object remains.
        Assert.Empty(Todos<LeyendaLantatra2Script>());
    }

    [Fact]
    public void TheActivitiesListShowsTheCardsWithTheirStars() {
        // Two tipo 10 entries with cards 12F3 and 12F4 and one tipo 1 entry; only the tipo 10
        // entries become cards in the list, as the two titles asserted below show.
        Libro("ejercicios.json", "{ \"canciones\": { \"a\": { \"tipo\": \"10\", \"titulo\": \"Memoria\", \"ficha\": \"12F3\" }, " +
            "\"b\": { \"tipo\": \"10\", \"titulo\": \"Colores\", \"ficha\": \"12F4\" }, \"c\": { \"tipo\": \"1\", \"titulo\": \"Karaoke\" } } }");
        // Memoria's card type is Pintar, and clicking the card later loads the Paint scene.
        Libro("12/12F3/type.txt", "Pintar");
        // Two stars for notebook 12, card 12F3, give Memoria two active stars; Colores has no row
        // and shows 0.
        Sql("INSERT INTO Puntuacion (notebookCode, ficha, Stars) VALUES ('12', '12F3', 2)");
        Cargar("ActividadesInteractivasScene");
        CancionesControllerScript s = Uno<CancionesControllerScript>();
        Assert.Equal("Activitats interactives", s.titleTxt.text);
        CancipnPlaceholderScript[] fichas = Todos<CancipnPlaceholderScript>().OrderBy(f => f.titulo.text).ToArray();
        Assert.Equal(new[] { "Colores", "Memoria" }, fichas.Select(f => f.titulo.text));
        int Estrellas(CancipnPlaceholderScript f) => f.estrellas.Count(e => e.activeSelf);
        Assert.Equal((0, 2), (Estrellas(fichas[0]), Estrellas(fichas[1])));

        // borrarProgreso clears both the shown stars and the stored score, so getScore then
        // reports 0.
        s.borrarProgreso();
        Assert.Equal(0, Estrellas(fichas[1]));
        Assert.Equal(0, new DBManager().getScore("12", "12F3").Stars);

        fichas[1].clickSong();
        Engine.Run(0.2f);
        Assert.Contains("scene Paint", Engine.Events);
    }
}
