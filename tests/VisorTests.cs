/*
 * Opens the book viewer on a generated PDF with a chosen page count, optionally with an
 * ejercicios.json. The tests check paging by spreads, zoom, the demo limits of short books, the
 * index thumbnails and the page dots. They also check the top bar's unit jumps, links and scenes,
 * the bottom bar for each age, and the activity buttons placed on pages. Abrir writes the book
 * files, loads PrinvipalViewerScene and runs one more frame before it returns the MainViewScript.
 * Rgb turns 0–255 channels into 0–1 colours so that colours compare exactly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The book viewer (PrinvipalViewerScene): pages, index, dots, top and bottom bars, activity buttons.
/// </summary>
public class VisorTests : Escenario {
    MainViewScript Abrir(int paginas, string ejercicios = null) {
        Libro("lantatra.pdf", Pdf(paginas));
        if (ejercicios != null) Libro("ejercicios.json", ejercicios);
        Cargar("PrinvipalViewerScene");
        Engine.Frame();
        return Uno<MainViewScript>();
    }

    static Color Rgb(float r, float g, float b) => new Color(r / 255f, g / 255f, b / 255f, 1);

    [Fact]
    public void OpeningABookRendersTheFirstSpreadAndMovesByTwo() {
        MainViewScript visor = Abrir(30);
        // Spreads start at page 0, so the first spread shows 0 and 1; the rendered page texture is
        // 900 pixels wide.
        Assert.Equal(("0", "1"), (visor.p1.text, visor.p2.text));
        Assert.Equal(900, visor.page1.texture.width);
        Assert.False(visor.prevGo.activeSelf);
        // On the first spread the previous button is hidden and does nothing; next moves on by two
        // pages.
        visor.previusPage();
        Assert.Equal("0", visor.p1.text);
        visor.nextPage();
        Assert.Equal(("2", "3"), (visor.p1.text, visor.p2.text));
        Assert.True(visor.prevGo.activeSelf);
        // With 30 pages, 0 to 29, the last spread starts at 28. There next is hidden and does
        // nothing, and previous goes back to 26.
        visor.goToPage(28);
        Assert.False(visor.nextGo.activeSelf);
        visor.nextPage();
        Assert.Equal("28", visor.p1.text);
        visor.previusPage();
        Assert.Equal("26", visor.p1.text);
        // A full book leaves every unit selectable.
        Assert.True(visor.barraSuperior.minis[9].GetComponent<Button>().enabled);

        // Zooming in scales the viewport to 1.65, checked to 3 decimals, and swaps the magnifier
        // buttons; zooming out restores 1.
        visor.zoomIn();
        Assert.Equal(1.65f, visor.viewPort.transform.localScale.x, 3);
        Assert.True(visor.lupaZoomOut.activeSelf);
        visor.zoomIOut();
        Assert.Equal(1f, visor.viewPort.transform.localScale.x);
        Assert.True(visor.lupaZoomIn.activeSelf);
    }

    [Fact]
    public void ABookUnderTwentyPagesGreysTheDemoUnits() {
        // A 10-page book is a demo. minis[2] is disabled and textos[9] is dimmed to alpha 0.5,
        // while minis[1] stays enabled.
        UpperBarScript barra = Abrir(10).barraSuperior;
        Assert.True(barra.isDemo);
        Assert.False(barra.minis[2].GetComponent<Button>().enabled);
        Assert.Equal(0.5f, barra.textos[9].color.a);
        Assert.True(barra.minis[1].GetComponent<Button>().enabled);
    }

    [Theory]
    [InlineData(10)]
    [InlineData(9)]
    public void TheIndexShowsOneThumbnailPerSpreadAndOpensIt(int paginas) {
        // Both 10 and 9 pages give five spreads, from 0-1 to 8-9. The labels are sorted by length
        // and then by text, so the order does not depend on the order objects are found in.
        MainViewScript visor = Abrir(paginas);
        visor.barraSuperior.touchedIndex(GameObject.Find("indice"));
        Engine.Run(1);
        IndexPlaceholderScript[] miniaturas = Todos<IndexPlaceholderScript>();
        Assert.Equal(new[] { "0-1", "2-3", "4-5", "6-7", "8-9" }, miniaturas.Select(m => m.texto.text).OrderBy(t => t.Length).ThenBy(t => t));
        // While the index is open, the pages object is hidden.
        Assert.False(visor.paginas.activeSelf);

        miniaturas.Single(m => m.pageInit == 4).goToPage();
        // After the spread at 4 is opened and the index reopened, that thumbnail is tinted
        // (0,176,163) and the one at 0 is left transparent.
        Assert.Equal("4", visor.p1.text);
        visor.barraSuperior.touchedIndex(GameObject.Find("indice"));
        Assert.Equal(Rgb(0, 176, 163), miniaturas.Single(m => m.pageInit == 4).GetComponent<RawImage>().color);
        Assert.Equal(0f, miniaturas.Single(m => m.pageInit == 0).GetComponent<RawImage>().color.a);

        // The last spread of an odd book has no right page.
        IndexPlaceholderScript ultima = miniaturas.Single(m => m.pageInit == 8);
        // page2 has a texture only for the 10-page book; either way the last thumbnail opens at 8.
        Assert.Equal(paginas == 10, ultima.page2.texture != null);
        ultima.goToPage();
        Assert.Equal("8", visor.p1.text);
    }

    [Fact]
    public void ThePageDotsOpenTheirSpread() {
        MainViewScript visor = Abrir(10);
        ControBolaScript[] bolas = Todos<ControBolaScript>();
        // Ten pages give five dots, one per spread; the dot with pagina 3 opens pages 6 and 7, so
        // dot n shows 2n and 2n+1.
        Assert.Equal(5, bolas.Length);
        bolas.Single(b => b.pagina == 3).pulsadaParPaginas();
        Assert.Equal(("6", "7"), (visor.p1.text, visor.p2.text));
    }

    [Fact]
    public void TheTopBarGoesToUnitsOpensLinksAndScenes() {
        MainViewScript visor = Abrir(30);
        // The unidad3 button opens page 16, sets unit 3 and tints m1 (181,0,89), matching the age
        // 1 unit table.
        visor.barraSuperior.touched(GameObject.Find("unidad3"));
        Engine.Frame();
        Assert.Equal("16", visor.p1.text);
        Assert.Equal(3, GameState.Instance.ActiveUserUnit);
        Assert.Equal(Rgb(181, 0, 89), visor.barraSuperior.m1.color);

        // The theory and web buttons each log a url event.
        visor.barraSuperior.goTeoria();
        visor.barraSuperior.goToWeb();
        Assert.Contains("url https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/teoria_sir_1/vlc/index.html", Engine.Events);
        Assert.Contains("url https://www.zalridor.com/lantatra/", Engine.Events);

        // The legend opens as one LeyendaLantatra1Script object.
        visor.barraSuperior.goLeyenda();
        Engine.Frame();
        Assert.Single(Todos<LeyendaLantatra1Script>());

        // The pentagram and interactive activities open additively. For age 1 the interactive
        // scene is JuegoNotas, and for age 2 it is JuegoTest.
        visor.barraSuperior.goPentagrama();
        visor.barraSuperior.goInteractivas();
        Engine.Frame();
        Assert.Contains("scene PentagramaScene (additive)", Engine.Events);
        Assert.Contains("scene JuegoNotas (additive)", Engine.Events);
        GameState.Instance.ActiveUserAge = 2;
        visor.barraSuperior.goInteractivas();
        Engine.Frame();
        Assert.Contains("scene JuegoTest (additive)", Engine.Events);

        // Back waits before loading the level chooser: it has not happened after 0.4 of run time
        // and has by 0.6.
        visor.barraSuperior.goBack();
        Engine.Run(0.4f);
        Assert.DoesNotContain("scene AgeSelectorScene", Engine.Events);
        Engine.Run(0.2f);
        Assert.Contains("scene AgeSelectorScene", Engine.Events);
    }

    [Theory]
    [InlineData(1, 240, 146, 38)]
    [InlineData(2, 76, 74, 90)]
    public void TheBottomBarTakesTheAgesSpritesAndColour(int edad, float r, float g, float b) {
        GameState.Instance.ActiveUserAge = edad;
        // The bottom bar picks sprites at index age minus one and a colour for each age:
        // (240,146,38) for 1 and (76,74,90) for 2. index1 shares that colour.
        DownBarScript barra = Abrir(30).botoneraInferior.GetComponentInChildren<DownBarScript>();
        Assert.Same(barra.infos[edad - 1], barra.infoImg.sprite);
        Assert.Same(barra.teoria[edad - 1], barra.teoriaImg.sprite);
        Assert.Equal(Rgb(r, g, b), barra.titutloImage.color);
        Assert.Equal(barra.titutloImage.color, barra.index1.color);
        Assert.Equal("Índex", barra.indexTxt.text);
    }

    /// <summary>
    /// Eight activities. a to f and h sit on pages 0 and 1 of the first spread, and g on page 3,
    /// which is not shown, so seven buttons appear. The tipos are 1 karaoke, 2 pentagram video, 3
    /// orchestra, 5 images, 7 web with its tamanyo, 10 card, and 4 pentagram image.
    /// </summary>
    const string ejercicios = @"{ ""canciones"": {
        ""a"": { ""tipo"": ""1"", ""titulo"": ""Karaoke"", ""subTitulo"": """", ""fondo"": ""f.png"", ""pistas"": { ""A"": ""a.ogv"" }, ""fondos"": { ""A"": ""a.png"" }, ""posicion"": { ""pagina"": ""0"", ""posicion"": ""100,200"" } },
        ""b"": { ""tipo"": ""2"", ""titulo"": ""Pentagrama"", ""subTitulo"": """", ""fondo"": ""f.png"", ""pistas"": { ""A"": ""a.ogv"" }, ""fondos"": { ""A"": ""a.png"" }, ""posicion"": { ""pagina"": ""1"", ""posicion"": ""10,20"" } },
        ""c"": { ""tipo"": ""3"", ""titulo"": ""Orquesta"", ""subTitulo"": ""Cuerda"", ""fondo"": ""f.png"", ""posicion"": { ""pagina"": ""1"", ""posicion"": ""30,40"" } },
        ""d"": { ""tipo"": ""5"", ""titulo"": ""Imagenes"", ""subTitulo"": """", ""fondo"": ""f.png"", ""posicion"": { ""pagina"": ""1"", ""posicion"": ""50,60"" } },
        ""e"": { ""tipo"": ""7"", ""titulo"": ""Web"", ""subTitulo"": ""/web/a b.html"", ""tamanyo"": ""300,80"", ""posicion"": { ""pagina"": ""0"", ""posicion"": ""70,80"" } },
        ""f"": { ""tipo"": ""10"", ""titulo"": ""Memoria"", ""ficha"": ""12F3"", ""posicion"": { ""pagina"": ""0"", ""posicion"": ""90,100"" } },
        ""g"": { ""tipo"": ""4"", ""titulo"": ""Otra"", ""subTitulo"": """", ""fondo"": ""f.png"", ""posicion"": { ""pagina"": ""3"", ""posicion"": ""0,0"" } },
        ""h"": { ""tipo"": ""4"", ""titulo"": ""Pentagrama"", ""subTitulo"": """", ""fondo"": ""f.png"", ""posicion"": { ""pagina"": ""0"", ""posicion"": ""110,0"" } } } }";

    [Fact]
    public void ActivityButtonsSitOnTheirPageAndOpenTheirActivity() {
        Libro("f.png", png);
        Libro("12/12F3/type.txt", "Memory");
        MainViewScript visor = Abrir(10, ejercicios);
        CancipnPaginasPlaceholderScript[] botones = Todos<CancipnPaginasPlaceholderScript>();
        Assert.Equal(7, botones.Length);
        // Buttons are told apart by their local x, which comes from the first number of posicion.
        CancipnPaginasPlaceholderScript En(float x) => botones.Single(b => b.transform.localPosition.x == x);
        // Page 0 buttons are children of page1 and page 1 buttons of page2; the web button takes
        // its tamanyo, 300 by 80, as its size.
        Assert.Same(visor.page1.transform, En(100).transform.parent);
        Assert.Same(visor.page2.transform, En(10).transform.parent);
        Assert.Equal(new Vector2(300, 80), ((RectTransform)En(70).transform).sizeDelta);

        // Tipo 1 opens the karaoke video scene and tipo 2 the pentagram video scene, both
        // additively.
        En(100).clickSong();
        En(10).clickSong();
        Engine.Frame();
        Assert.Contains("scene VideoKaraokeScene (additive)", Engine.Events);
        Assert.Contains("scene VideoPentagramaScene (additive)", Engine.Events);

        // Tipo 3 opens the orchestra panel with its title, subtitle and the 4-pixel-wide f.png;
        // closing and 0.8 of run time remove it.
        En(30).clickSong();
        OrquestaScript orquesta = Uno<OrquestaScript>();
        Assert.Equal(("Orquesta", "Cuerda"), (orquesta.tituloTxt.text, orquesta.subTituloTxt.text));
        Assert.Equal(4, orquesta.fondoImagen.texture.width);
        Assert.Equal(1f, orquesta.pestanyaEfecto.transform.localScale.x);
        orquesta.closeActivityLineat();
        Engine.Run(0.8f);
        Assert.Empty(Todos<OrquestaScript>());
        // Tipo 5 opens ImagenesActivityScript and tipo 4 opens ImagenPentagramaScript, each titled
        // from its entry.
        En(50).clickSong();
        Assert.Equal("Imagenes", Uno<ImagenesActivityScript>().tituloTxt.text);
        En(110).clickSong();
        Assert.Equal("Pentagrama", Uno<ImagenPentagramaScript>().tituloTxt.text);

        // Tipo 7 logs a url event with the subtitle's path appended and its space escaped as %20.
        En(70).clickSong();
        Assert.Contains("url https://s3-eu-west-1.amazonaws.com/seldelin/lantatra/web/a%20b.html", Engine.Events);

        // Tipo 10 reads type.txt from 12/12F3 and stores the card with notebook code 12 in
        // GameState. After 0.2 of run time it loads the scene named by the type.
        En(90).clickSong();
        Engine.Run(0.2f);
        Assert.Equal("Memory", GameState.Instance.CurrenCard.Type);
        Assert.Equal("12", GameState.Instance.CurrentNotebookCode);
        Assert.Contains("scene Memory", Engine.Events);
    }
}
