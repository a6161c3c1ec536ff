/*
 * Registers with the engine a builder for each scene and prefab name, and builds each in code. A
 * builder makes a root object with its script through Script, which runs Rellenar to give each
 * empty public field a new child object, component, blank sprite or sound. The builder then adds
 * what reflection can't supply: lists of buttons, slots and cards, and links from children back to
 * their parent script. Templates and panels that start hidden are deactivated only after they are
 * filled, because new objects start active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs the scripts load, built as the scene files would: the objects the scripts'
/// fields name, with blank art and sound.
/// </summary>
public static class Escenas {
    /// <summary>
    /// Two scene names share Karaoke and differ only in the root object's name. Each prefab builder
    /// returns the root GameObject of the script it makes.
    /// </summary>
    public static void Registrar() {
        Engine.RegisterScene("VersionesScene2", Versiones);
        Engine.RegisterScene("AgeSelectorScene", Edades);
        Engine.RegisterScene("PrinvipalViewerScene", Visor);
        Engine.RegisterScene("VideoKaraokeScene", () => Karaoke("VideoKaraoke"));
        Engine.RegisterScene("VideopentagramaMultipleScene", () => Karaoke("VideopentagramaMultiple"));
        Engine.RegisterScene("VideoPentagramaScene", VideoPentagrama);
        Engine.RegisterScene("PentagramaScene", () => Script<PentagramaScript>("Pentagrama"));
        Engine.RegisterScene("JuegoNotas", JuegoNotas);
        Engine.RegisterScene("JuegoTest", JuegoTest);
        Engine.RegisterScene("JuegoPreludi1Scene", JuegoPreludi);
        Engine.RegisterScene("ActividadesInteractivasScene", Actividades);
        Engine.RegisterScene("Paint", Pintar);
        Engine.RegisterPrefab("Prefabs/Leyenda1", () => Script<LeyendaLantatra1Script>("Leyenda1").gameObject);
        Engine.RegisterPrefab("Prefabs/Leyenda2", () => Script<LeyendaLantatra2Script>("Leyenda2").gameObject);
        Engine.RegisterPrefab("Prefabs/Orquesta", () => Script<OrquestaScript>("Orquesta").gameObject);
        Engine.RegisterPrefab("Prefabs/ImagenPentagrama", () => Script<ImagenPentagramaScript>("ImagenPentagrama").gameObject);
        Engine.RegisterPrefab("Prefabs/Imagenes", () => Script<ImagenesActivityScript>("Imagenes").gameObject);
    }

    static void Versiones() {
        LanguajeSelectorScript s = Script<LanguajeSelectorScript>("LanguajeSelector");
        s.imgGrande.AddComponent<Image>();
        // Makes provincia0 to provincia3 as children of the selector, each with an Image, and
        // keeps their GameObjects.
        s.listaProvincias = Varios<Image>("provincia", 4, s.gameObject).Select(i => i.gameObject).ToList();
        s.listaBotones = new List<Image> { s.valenciano, s.espanyol, s.english, s.english2 };
    }

    static void Edades() {
        AgeSelectorScript s = Script<AgeSelectorScript>("AgeSelector");
        s.btnsDemo = new List<GameObject> { Objeto("demo1", s.gameObject), Objeto("demo2", s.gameObject) };
        // Rellenar made these panels as active children, so they are hidden here as the scene
        // starts.
        foreach (GameObject panel in new[] { s.userPanel, s.downloadPanel, s.userPanelState, s.inhabilito2 }) {
            panel.SetActive(false);
        }
        // A root object whose script is added without Rellenar, so none of its fields are filled.
        Objeto("ComprobarActualizaciones", null, typeof(ComprobarActualizacionesScript));
    }

    static void Visor() {
        MainViewScript visor = Script<MainViewScript>("MainView");
        visor.viewPort.AddComponent<ScrollRect>();
        // The index helper lives on the viewer's own object rather than on a child.
        visor.help = visor.gameObject.AddComponent<IndexesScript>();
        // The button template is filled and then hidden, so only its copies appear.
        Rellenar(visor.prefabBtn.AddComponent<CancipnPaginasPlaceholderScript>());
        visor.prefabBtn.SetActive(false);

        UpperBarScript barra = Script<UpperBarScript>("UpperBar");
        visor.barraSuperior = barra;
        barra.parent = visor;
        barra.botoneraInferior = visor.botoneraInferior;
        barra.fadeController = Script<PanelFade>("PanelFade");
        // Unit buttons: minis 0 to 9 with their label (textos), and minis[10] for the index button.
        string[] unidades = { "P", "1", "2", "3", "4", "5", "6", "7", "8", "A" };
        barra.minis = new List<Image>();
        barra.textos = new List<Text>();
        // Eleven buttons: i from 0 to 9 gives unidadP, unidad1 … unidadA, each with a child label
        // such as texto3 for i = 3. i = 10 gives the label-less "indice", so textos ends with 10
        // entries and minis with 11.
        for (int i = 0; i < 11; i++) {
            Image mini = Objeto(i < 10 ? "unidad" + unidades[i] : "indice", barra.gameObject, typeof(Image), typeof(Button)).GetComponent<Image>();
            barra.minis.Add(mini);
            if (i < 10) {
                Text texto = Objeto("texto" + unidades[i], mini.gameObject, typeof(Text)).GetComponent<Text>();
                texto.text = unidades[i];
                barra.textos.Add(texto);
            }
        }
        // The first unit's button, unidadP.
        barra.initElement = barra.minis[0].gameObject;

        // The lower bar hangs under the viewer's botoneraInferior, which Rellenar created, and
        // gets circulo0 to circulo2.
        DownBarScript abajo = Script<DownBarScript>("DownBar", visor.botoneraInferior);
        abajo.circulos = Varios<Image>("circulo", 3, abajo.gameObject);

        IndexViewScript indice = Rellenar(visor.index.AddComponent<IndexViewScript>());
        indice.m_ThumbnailItemPrefab.AddComponent<RawImage>();
        // The thumbnail template's script is filled before its parent is set, then the whole index
        // is hidden.
        Rellenar(indice.m_ThumbnailItemPrefab.AddComponent<IndexPlaceholderScript>()).parent = visor;
        visor.index.SetActive(false);

        visor.paginador = Script<PaginatorInferiorScript>("Paginador", visor.botoneraInferior);
        // ControBolaScript is added without Rellenar; only its parent is set.
        visor.paginador.prefabBtn.AddComponent<ControBolaScript>().parent = visor;
        visor.paginador.prefabBtn.SetActive(false);
    }

    static void Karaoke(string nombre) {
        VideoKaraokeScript s = Script<VideoKaraokeScript>(nombre);
        // The tab template gets its script filled and linked back to the player, then is hidden.
        Rellenar(s.pestanyaPrefab.AddComponent<PestanyaVideoKaraokeScript>()).parent = s;
        s.pestanyaPrefab.SetActive(false);
    }

    static void VideoPentagrama() {
        VideoPentagramaScript s = Script<VideoPentagramaScript>("VideoPentagrama");
        // The same template setup as Karaoke, with the pentagram tab script.
        Rellenar(s.pestanyaPrefab.AddComponent<PestanyaVideoPentagramaScript>()).parent = s;
        s.pestanyaPrefab.SetActive(false);
    }

    static void JuegoNotas() {
        JuegoNotasScript s = Script<JuegoNotasScript>("JuegoNotas");
        s.info.SetActive(false);
        s.exito.SetActive(false);
        // Three tabs and three level labels: pestanya0 to pestanya2 and nivel0 to nivel2.
        s.pestanyas = Varios<Image>("pestanya", 3, s.gameObject);
        s.textos = Varios<Text>("nivel", 3, s.gameObject);
        s.images = Sprites("nota", 8);
        s.imagesArrastrables = Sprites("carta", 8);
        // Eight sounds, nota0 to nota7, matching the eight note sprites by index.
        s.sonidos = Enumerable.Range(0, 8).Select(i => new AudioClip { name = "nota" + i }).ToList();
        s.contenedores = new List<GameObject>();
        // Seven slots in a row: slot i sits at x = i·200, y = 200, so hueco6 is at x = 1200.
        for (int i = 0; i < 7; i++) {
            PlaceholderJuegoNotasScript hueco = Script<PlaceholderJuegoNotasScript>("hueco" + i, s.gameObject);
            hueco.transform.localPosition = new Vector3(i * 200, 200, 0);
            s.contenedores.Add(hueco.gameObject);
        }
        // Both fields point to the same list object, so a change through either field shows in the
        // other.
        s.ordenReproduccion = s.contenedores;
        s.arrastrables = new List<GameObject>();
        // Eight cards, one more than the slots, in a row at y = −300 under arrastrableContainer.
        // Each gets an AudioSource and a link to the game.
        for (int i = 0; i < 8; i++) {
            ArrastrableJuegoNotasSript carta = Script<ArrastrableJuegoNotasSript>("carta" + i, s.arrastrableContainer);
            carta.gameObject.AddComponent<AudioSource>();
            carta.parent = s;
            carta.transform.localPosition = new Vector3(i * 200, -300, 0);
            s.arrastrables.Add(carta.gameObject);
        }
    }

    static void JuegoTest() {
        JuegoTestScript s = Script<JuegoTestScript>("JuegoTest");
        foreach (GameObject opcion in new[] { s.option1, s.option2, s.option3, s.option4 }) {
            // Each of the four option objects gets its own filled answer script.
            Rellenar(opcion.AddComponent<OptionButtonTestScript>());
        }
        foreach (GameObject panel in new[] { s.info, s.exito, s.sndExitoMal, s.sndExitoBien }) {
            panel.SetActive(false);
        }
    }

    static void JuegoPreludi() {
        ControllerJuegoPreludiScript s = Script<ControllerJuegoPreludiScript>("JuegoPreludi");
        s.placeholders = new List<GameObject>();
        // Five slots at y = 200, x = 0 to 800.
        for (int i = 0; i < 5; i++) {
            PlaceholderJuegoPreludiScript hueco = Carta("hueco" + i, s);
            hueco.transform.localPosition = new Vector3(i * 200, 200, 0);
            s.placeholders.Add(hueco.gameObject);
        }
        s.arrastrables = new List<GameObject>();
        // The card template is built like a slot but marked draggable and hidden. It is not added
        // to placeholders, so it stays out of the slot list.
        PlaceholderJuegoPreludiScript plantilla = Carta("carta", s);
        plantilla.arrastrar = true;
        plantilla.gameObject.SetActive(false);
        s.prefabArrastrable = plantilla.gameObject;
        // Each call makes new sprites and clips, so the two lists share no objects.
        s.instumentos1 = Instrumentos();
        s.instrumentos2 = Instrumentos();
    }

    static PlaceholderJuegoPreludiScript Carta(string nombre, ControllerJuegoPreludiScript juego) {
        PlaceholderJuegoPreludiScript carta = Script<PlaceholderJuegoPreludiScript>(nombre, juego.gameObject);
        // The Image is added after Script has already run Rellenar on the card.
        carta.gameObject.AddComponent<Image>();
        carta.parent = juego;
        return carta;
    }

    static List<cartaJuego> Instrumentos() {
        // Eight cards, instrumento0 to instrumento7, each with a blank sprite and a clip of the
        // same name.
        return Enumerable.Range(0, 8).Select(i => new cartaJuego { img = Imagen("instrumento" + i), sndClip = new AudioClip { name = "instrumento" + i } }).ToList();
    }

    static void Actividades() {
        CancionesControllerScript s = Script<CancionesControllerScript>("Actividades");
        CancipnPlaceholderScript plantilla = Rellenar(s.m_ThumbnailItemPrefab.AddComponent<CancipnPlaceholderScript>());
        // Three stars, estrella0 to estrella2. CancipnPlaceholderScript.update shows estrellas[i]
        // only for i < stars, so 2 stars shows estrella0 and estrella1.
        plantilla.estrellas = Varios<Image>("estrella", 3, plantilla.gameObject).Select(e => e.gameObject).ToList();
        s.m_ThumbnailItemPrefab.SetActive(false);
        s.lastElement.SetActive(false);
    }

    static void Pintar() {
        PaintToolController s = Script<PaintToolController>("Paint");
        // The canvas is scaled to the same 256 × 256 size as the texture it shows.
        s.Lienzo.localScale = new Vector3(256, 256, 1);
        s.Lienzo.gameObject.AddComponent<Renderer>().material.mainTexture = new Texture2D(256, 256);
        // The camera is a root object, outside the paint tool's hierarchy.
        Objeto("Camara", null, typeof(Camera), typeof(tk2dCamera));
    }

    static GameObject Objeto(string nombre, GameObject padre, params Type[] componentes) {
        GameObject go = new GameObject(nombre);
        // With worldPositionStays false, the child keeps a zero local position under its parent. A
        // null parent leaves the object at the root.
        if (padre != null) go.transform.SetParent(padre.transform, false);
        // Components are added in the order given, so the Image comes before the Button.
        foreach (Type t in componentes) go.AddComponent(t);
        return go;
    }

    static T Script<T>(string nombre, GameObject padre = null) where T : Component {
        // Every script made here is filled by Rellenar before it is returned.
        return Rellenar(Objeto(nombre, padre).AddComponent<T>());
    }

    static List<T> Varios<T>(string nombre, int n, GameObject padre) where T : Component {
        // Names run from nombre0 to nombre(n−1): n = 3 with "circulo" gives circulo0 to circulo2.
        return Enumerable.Range(0, n).Select(i => Script<T>(nombre + i, padre)).ToList();
    }

    static Sprite Imagen(string nombre) {
        // A blank 8 × 8 sprite with its pivot at the lower-left corner.
        Sprite sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        sprite.name = nombre;
        return sprite;
    }

    static List<Sprite> Sprites(string nombre, int n) {
        return Enumerable.Range(0, n).Select(i => Imagen(nombre + i)).ToList();
    }

    /// <summary>
    /// Gives each empty field of the script what its scene file would: an object named as the field with
    /// the component the field asks for, blank art and sound, and one sprite or texture per age in lists.
    /// </summary>
    static T Rellenar<T>(T script) where T : Component {
        // Only public instance fields are read; private fields stay as they are.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            Type t = f.FieldType;
            // Value-type fields box to a non-null value, so ints, floats and bools are always
            // skipped, as are fields set earlier or by an initializer.
            if (f.GetValue(script) != null) continue;
            if (t == typeof(GameObject)) f.SetValue(script, Objeto(f.Name, script.gameObject));
            else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(script, Objeto(f.Name, script.gameObject).transform);
            else if (t == typeof(Sprite)) f.SetValue(script, Imagen(f.Name));
            else if (t == typeof(Texture)) f.SetValue(script, new Texture2D(8, 8));
            else if (t == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
            else if (t == typeof(List<Sprite>)) f.SetValue(script, Sprites(f.Name, 2));
            else if (t == typeof(List<Texture>)) f.SetValue(script, new List<Texture> { new Texture2D(8, 8), new Texture2D(8, 8) });
            else if (typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t)) {
                // Other component fields get a child named after the field with that component.
                // Fields typed as MonoBehaviours, strings and other lists are left null.
                GameObject go = Objeto(f.Name, script.gameObject, t);
                if (t == typeof(Button)) go.AddComponent<Image>();
                f.SetValue(script, go.GetComponent(t));
            }
        }
        // Returns the same script, so calls can chain, as in Rellenar(...).parent = visor.
        return script;
    }
}
