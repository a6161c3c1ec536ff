// Stand-in for the 2D toolkit's camera: a component on the scene's camera object, reached through Instance.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
    public static tk2dCamera Instance;

    void Awake() {
        Instance = this;
    }
}
