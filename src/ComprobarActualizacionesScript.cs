/*
 * Each time the object is enabled, it fetches a JSON file, parses it into a string dictionary and
 * then deactivates itself, so the fetch runs again on the next enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ComprobarActualizacionesScript : MonoBehaviour {
    void OnEnable () {
        string url = "https://updates.example/Lantatra.json";
        StartCoroutine(ProcessContentFromInternet(url));
    }
    IEnumerator ProcessContentFromInternet(string url)
    {
        yield return 0;
    WWW www = new WWW(url);
    yield return www;

        Dictionary<string, string> dict = new Dictionary<string, string>();
        // On a request error, only the error is logged. Either way the request is disposed before
        // the object turns itself off.
        if (www.error == null) {
            JSONObject j = new JSONObject(www.text);
            dict = j.ToDictionary();
            DBManager dBManager = new DBManager();
            List < ItemDescargableScript> lista = new List<ItemDescargableScript>();

            foreach(string s in dict.Keys){
              }
         
        } else { 
            Debug.LogError(www.error);
        }
        www.Dispose();
        gameObject.SetActive(false);

    }
  
}
