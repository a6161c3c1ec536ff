using System;
using System.Collections;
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
                Ejecutar(linea.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            } catch (Exception e) {
                Console.WriteLine("? " + e.Message);
            }
            Engine.Run(0.1f);
        }
    }

    /// <summary>
    /// wait SECONDS | drag OBJECT TARGET | touch X Y | lift | show | Script.method ARGS (a tap).
    /// </summary>
    static void Ejecutar(string[] p) {
        if (p.Length == 0) return;
        switch (p[0]) {
            case "wait": Engine.Run(float.Parse(p[1], CultureInfo.InvariantCulture)); return;
            case "drag": Arrastrar(GameObject.Find(p[1]), GameObject.Find(p[2])); return;
            case "touch": Engine.Touch(new Vector2(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture))); return;
            case "lift": Engine.Lift(); return;
            case "show":
                foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0)) Console.WriteLine(t.name + ": " + t.text);
                return;
        }
        string[] nombre = p[0].Split('.');
        MonoBehaviour script = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().First(s => s.GetType().Name == nombre[0]);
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
