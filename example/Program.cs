using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: registers the scenes, starts where a user starts (AgeSelectorScene), runs
/// frames and reads one command a line from standard input until it ends.
/// </summary>
public static class Program {
    public static void Main() {
        Escenas.Registrar();
        SceneManager.LoadScene("AgeSelectorScene");
        Engine.Run(0.1f);
        string linea;
        while ((linea = Console.ReadLine()) != null) {
            try {
                Ejecutar(linea);
            } catch (Exception e) {
                Console.WriteLine("? " + e.Message);
            }
            // The player ends after the frame in which the app quit.
            if (Engine.Events.Contains("quit")) {
                Engine.Frame();
                return;
            }
            Engine.Run(0.1f);
        }
    }

    /// <summary>
    /// wait SECONDS | drag OBJECT[#N] TARGET | touch X Y | lift | type OBJECT TEXT | open SCENE |
    /// show [OBJECT...] | Script[#N].method ARGS (a tap).
    /// </summary>
    static void Ejecutar(string linea) {
        string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return;
        switch (p[0]) {
            case "wait": Engine.Run(float.Parse(p[1], CultureInfo.InvariantCulture)); return;
            case "drag": Arrastrar(Buscar(p[1]), Buscar(p[2])); return;
            case "touch": Engine.Touch(new Vector2(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture))); return;
            case "lift": Engine.Lift(); return;
            case "type":
                string[] partes = linea.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                Buscar(partes[1]).GetComponent<InputField>().text = partes.Length > 2 ? partes[2] : "";
                return;
            case "open": Abrir(p[1]); return;
            case "show":
                foreach (string nombreObjeto in p.Skip(1)) {
                    List<GameObject> vivos = Vivos().Where(g => g.name == nombreObjeto).ToList();
                    if (vivos.Count == 0) Console.WriteLine(nombreObjeto + ": no such object");
                    foreach (GameObject g in vivos) Console.WriteLine(nombreObjeto + ": " + (g.activeInHierarchy ? "shown" : "hidden"));
                }
                if (p.Length > 1) return;
                foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0)) Console.WriteLine(t.name + ": " + t.text);
                return;
        }
        string[] nombre = p[0].Split('.');
        string[] tipo = nombre[0].Split('#');
        MonoBehaviour script = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.GetType().Name == tipo[0]).ElementAt(Numero(tipo) - 1);
        MethodInfo metodo = script.GetType().GetMethods().First(m => m.Name == nombre[1] && m.GetParameters().Length == p.Length - 1);
        object[] args = metodo.GetParameters().Select((a, i) => Argumento(a.ParameterType, p[i + 1])).ToArray();
        if (metodo.Invoke(script, args) is IEnumerator rutina) script.StartCoroutine(rutina);
    }

    // A GameObject or component argument is given by its object's name.
    static object Argumento(Type tipo, string valor) {
        if (tipo == typeof(GameObject)) return GameObject.Find(valor);
        if (typeof(Component).IsAssignableFrom(tipo)) return GameObject.Find(valor).GetComponent(tipo);
        return Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
    }

    // NAME#N: the N-th live shown object of that name, counted from 1 in the order the objects were made.
    static GameObject Buscar(string valor) {
        string[] nombre = valor.Split('#');
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == nombre[0]).ElementAt(Numero(nombre) - 1).gameObject;
    }

    static int Numero(string[] nombre) => nombre.Length > 1 ? int.Parse(nombre[1], CultureInfo.InvariantCulture) : 1;

    // Every live object, shown or hidden: the engine's own list, which no public call gives.
    static List<GameObject> Vivos() =>
        (List<GameObject>)typeof(Engine).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    /// <summary>
    /// Opens over the book one of the two scenes that code outside this commit opens; only while the book
    /// viewer is open, so they stay behind the purchase check.
    /// </summary>
    static void Abrir(string escena) {
        if (escena != "JuegoPreludi1Scene" && escena != "ActividadesInteractivasScene") {
            Console.WriteLine("? " + escena + " is not opened from outside: JuegoPreludi1Scene or ActividadesInteractivasScene");
        } else if (UnityEngine.Object.FindObjectsOfType<MainViewScript>().Length == 0) {
            Console.WriteLine("? " + escena + " opens over the book: open a book first (AgeSelectorScript.goNivel)");
        } else {
            SceneManager.LoadScene(escena, LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// Drags an object onto another: begin at its place, drag to the target's position, end there.
    /// </summary>
    public static void Arrastrar(GameObject objeto, GameObject destino) {
        PointerEventData datos = new PointerEventData { position = objeto.transform.position };
        objeto.GetComponent<IBeginDragHandler>().OnBeginDrag(datos);
        datos.position = destino.transform.position;
        objeto.GetComponent<IDragHandler>().OnDrag(datos);
        objeto.GetComponent<IEndDragHandler>().OnEndDrag(datos);
    }
}
