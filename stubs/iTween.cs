// Stand-in for iTween, the tweening library: each tween applies its end value at once; there is no animation.
using System;
using System.Collections;
using UnityEngine;

public class iTween {
    public enum LoopType { loop }

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[((string)args[i]).ToLower()] = args[i + 1];
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args) {
        Vector3 scale = target.transform.localScale;
        target.transform.localScale = new Vector3(Value(args, "x", scale.x), Value(args, "y", scale.y), Value(args, "z", scale.z));
    }

    // Amounts are whole turns, as in iTween.
    public static void RotateBy(GameObject target, Hashtable args) {
        target.transform.localEulerAngles += new Vector3(Value(args, "x", 0), Value(args, "y", 0), Value(args, "z", 0)) * 360f;
    }

    static float Value(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
}
