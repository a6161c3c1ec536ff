/*
 * Drives four game scenes through their public methods and checks what they show: the notes game
 * at both levels with its drops and check, the unit quiz read from a plist in the book folder, the
 * instruments game with its extra levels and one wrong drop, and the paint canvas under touches.
 * Each test loads its scene with Cargar and finds the controller with Uno. It then advances the
 * engine with Frame or Run, so that delayed steps finish before it asserts.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The notes game, the unit quiz, the instruments game and the paint tool.
/// </summary>
public class JuegosTests : Escenario {
    [Fact]
    public void TheNotesGameChecksTheDroppedNotes() {
        GameState.Instance.ActiveUserUnit = 3;
        Cargar("JuegoNotas");
        JuegoNotasScript juego = Uno<JuegoNotasScript>();
        // The local function is read again on each call because the active containers change with
        // the level; it returns the placeholder of each active container.
        PlaceholderJuegoNotasScript[] Huecos() => juego.contenedores.Where(c => c.activeSelf).Select(c => c.GetComponent<PlaceholderJuegoNotasScript>()).ToArray();
        juego.hardSel();
        // Hard level: 7 active slots, 3 of them showing juego.incog as hidden notes.
        Assert.Equal((7, 3), (Huecos().Length, Huecos().Count(h => h.imgletra.sprite == juego.incog)));
        juego.easySel();
        // Easy level: 3 slots, 1 of them hidden.
        Assert.Equal((3, 1), (Huecos().Length, Huecos().Count(h => h.imgletra.sprite == juego.incog)));
        // The active cards on the easy level are si, la and sol, in that order.
        Assert.Equal(new[] { "si", "la", "sol" }, juego.arrastrables.Where(a => a.activeSelf).Select(a => a.GetComponent<ArrastrableJuegoNotasSript>().nota));

        // Single fails unless exactly one slot accepts a drop, and that slot is the one taken as
        // hidden here.
        PlaceholderJuegoNotasScript oculto = Huecos().Single(h => h.letsArrastrable);
        // Carta(true) is the first active card whose note equals the hidden slot's letter;
        // Carta(false) is the first active card whose note differs.
        GameObject Carta(bool buena) => juego.arrastrables.First(a => a.activeSelf && (a.GetComponent<ArrastrableJuegoNotasSript>().nota == oculto.letra) == buena);
        // The wrong card goes first: the check button appears, and after correcting the slot still
        // shows incog and no success panel is shown.
        Program.Arrastrar(Carta(false), oculto.gameObject);
        Engine.Frame();
        Assert.True(juego.corregirBtn.activeSelf);
        juego.corregir();
        Engine.Run(5);
        Assert.Same(juego.incog, oculto.imgletra.sprite);
        Assert.False(juego.exito.activeSelf);

        // The right card then makes the snfDentro sound event; after correcting, the success panel
        // shows and exactly one slot still shows incog.
        Program.Arrastrar(Carta(true), oculto.gameObject);
        Assert.Contains("sound snfDentro", Engine.Events);
        juego.corregir();
        Engine.Run(5);
        Assert.True(juego.exito.activeSelf);
        Assert.Single(Huecos(), h => h.imgletra.sprite == juego.incog);
    }

    /// <summary>
    /// Writes seven questions: P0 to P5 belong to unit 3 and P6 to unit 4. Odd questions name s.mp3
    /// and even ones an empty sound. Each has op1 "bien1" and op2 to op4 "mal2" to "mal4".
    /// </summary>
    void Preguntas() {
        StringBuilder plist = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>Preguntas</key><array>");
        for (int i = 0; i < 7; i++) {
            plist.Append("<dict><key>unidad</key><string>" + (i < 6 ? 3 : 4) + "</string><key>pregunta</key><string>P" + i + "</string><key>sonido</key><string>" + (i % 2 == 1 ? "s.mp3" : "") + "</string>");
            for (int o = 1; o <= 4; o++) plist.Append("<key>op" + o + "</key><string>" + (o == 1 ? "bien" : "mal") + o + "</string>");
            plist.Append("</dict>");
        }
        // The age is set before Libro, so the plist lands in datos/2_VAL/juegoTest.plist.
        GameState.Instance.ActiveUserAge = 2;
        Libro("juegoTest.plist", plist.Append("</array></dict></plist>").ToString());
    }

    [Fact]
    public void TheQuizAsksFiveQuestionsOfTheUnitAndCountsTheAnswers() {
        GameState.Instance.ActiveUserUnit = 3;
        Preguntas();
        Cargar("JuegoTest");
        JuegoTestScript juego = Uno<JuegoTestScript>();
        Assert.Equal("Unitat 3", juego.titulo.text);
        // Five rounds, and P6 never appears because it belongs to unit 4.
        for (int i = 0; i < 5; i++) {
            Assert.NotEqual("P6", juego.pregunta.text);
            // The replay button follows each question's own sound.
            Assert.Equal(int.Parse(juego.pregunta.text.Substring(1)) % 2 == 1, juego.reproducirBtn.activeSelf);
            // Exactly one option is marked correct, and it carries op1's text.
            OptionButtonTestScript[] opciones = Todos<OptionButtonTestScript>();
            OptionButtonTestScript correcta = opciones.Single(o => o.isCorrect);
            Assert.Equal("bien1", correcta.contestacion.text);
            // Round 1 picks a wrong option and every other round the right one, which gives 4
            // right and 1 wrong.
            juego.tocadoOpcion((i == 1 ? opciones.First(o => !o.isCorrect) : correcta).gameObject);
            juego.comprobar();
            // Checking hides the check button, and success shows only after the fifth answer, so
            // rounds 0 to 3 call pintarSiguientePregunta themselves.
            Assert.False(juego.corregirBtn.activeSelf);
            if (i < 4) {
                Assert.False(juego.exito.activeSelf);
                juego.pintarSiguientePregunta();
            }
        }
        Assert.Equal(("4", "1"), (juego.aciertosTxt.text, juego.erroresTxt.text));
        Assert.True(juego.exito.activeSelf);
        // With 4 of 5 right, the children image shows juego.bien.
        Assert.Same(juego.bien, juego.ninyos.sprite);
    }

    [Fact]
    public void TheInstrumentsGameMarksRightDropsAndResetsWrongOnes() {
        Cargar("JuegoPreludi1Scene");
        ControllerJuegoPreludiScript juego = Uno<ControllerJuegoPreludiScript>();
        // Three placeholders are active at first; medTocado raises this to 4 and supTocado to 5.
        int Activos() => juego.placeholders.Count(p => p.activeSelf);
        Assert.Equal(3, Activos());
        juego.medTocado();
        Assert.Equal(4, Activos());
        juego.supTocado();
        Assert.Equal(5, Activos());

        // The draggable cards are the placeholders with arrastrar set, and there are six of them.
        PlaceholderJuegoPreludiScript[] cartas = Todos<PlaceholderJuegoPreludiScript>().Where(p => p.arrastrar).ToArray();
        Assert.Equal(6, cartas.Length);
        PlaceholderJuegoPreludiScript[] huecos = juego.placeholders.Select(p => p.GetComponent<PlaceholderJuegoPreludiScript>()).ToArray();
        for (int c = 1; c < 5; c++) {
            // Slots 1, 3 and 4 get the first card whose clip matches their solution, and slot 2
            // the first card whose clip does not.
            PlaceholderJuegoPreludiScript carta = cartas.First(k => (k.sonido.clip == huecos[c].solucion.sndClip) == (c != 2));
            Program.Arrastrar(carta.gameObject, huecos[c].gameObject);
        }
        Engine.Frame();
        Assert.True(juego.corregirBtn.activeSelf);
        juego.corregir();
        // After correcting, slots 1, 3 and 4 are marked acierto. Slot 2 is neither right nor
        // solved, shows the question-mark sprite again, and the check button hides.
        Engine.Run(30);
        Assert.True(huecos[1].acierto && huecos[3].acierto && huecos[4].acierto);
        Assert.False(huecos[2].acierto || huecos[2].solucionado);
        Assert.Same(juego.interroganteSpr, huecos[2].instrumento.sprite);
        Assert.False(juego.corregirBtn.activeSelf);
    }

    [Fact]
    public void AStrokePaintsTheCanvas() {
        Cargar("Paint");
        PaintToolController pintura = Uno<PaintToolController>();
        // The canvas pixels are read again on each call. Pintado indexes them row by row with a
        // width of 256, so (x, y) is pixel y*256+x, and a green channel of 255 counts as painted.
        Color32[] Pixeles() => ((Texture2D)pintura.Lienzo.GetComponent<Renderer>().material.mainTexture).GetPixels32();
        bool Pintado(int x, int y) => Pixeles()[y * 256 + x].g == 255;
        // Two touches without a lift make one stroke from (10,10) to (40,10); (25,10) being
        // painted shows the gap between samples is filled.
        foreach (Vector2 punto in new[] { new Vector2(10, 10), new Vector2(40, 10) }) {
            Engine.Touch(punto);
            Engine.Frame();
        }
        // After the lift, (100,100) starts a new stroke. (70,55), the midpoint of the line from
        // (40,10), stays unpainted, and so does (25,30), 20 pixels below the first stroke.
        Engine.Lift();
        Engine.Frame();
        Engine.Touch(new Vector2(100, 100));
        Engine.Frame();
        Assert.True(Pintado(10, 10) && Pintado(25, 10) && Pintado(40, 10) && Pintado(100, 100));
        Assert.False(Pintado(70, 55));
        Assert.False(Pintado(25, 30));

        // A brush under 3 pixels paints where it is touched, not at the canvas corner.
        Engine.Lift();
        Engine.Frame();
        pintura.brushSize = 2;
        Engine.Touch(new Vector2(150, 150));
        Engine.Frame();
        Assert.True(Pintado(150, 150));
        Assert.False(Pintado(0, 1));
    }
}
