using UnityEngine;

/// <summary>
/// Legend variant with no behaviour.
/// </summary>
public class LeyendaLantatra1Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
