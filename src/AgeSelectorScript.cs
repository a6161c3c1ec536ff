/*
 * Drives the book-selection screen. It localizes the labels, logs a user in against a remote shop
 * service, and records which of two books are bought and registered to this device. It opens a
 * book only when that book is both downloaded and purchased. Start either repeats a stored login
 * through metodo4 or only runs checkUpdates, and in both cases only when GameState reports
 * internet. Every request carries a salted MD5 token, and each login reply is decrypted by
 * AES_Decrypt before JsonUtility parses it. closeSession unregisters the device from every stored
 * product before the local list is cleared.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;


public class AgeSelectorScript : MonoBehaviour {
    DBManager dBManager;
    public Text eligeVer;
    public Text userTxt;
    public Text idiomTxt2;
    public Text idiomTxt;
    public Text btnCancelar;
    public Text tituloLogin;
    public Text textoIniciarSesion;
    public Text textPanelState;
    public Text txtSalir;
    public Text txtversion;
    public GameObject spinner;
    public GameObject userPanel;
    public GameObject downloadPanel;
    public GameObject userPanelState;
    public GameObject spinnerPanelState;
    public GameObject btnElegirVersion;
    public GameObject inhabilito2;
    public InputField mail;
    public InputField password;
    public List<Texture> selectedImages;
    public List<GameObject> btnsDemo;
    public RawImage marca;
    /// <summary>
    /// Counts calls to delete; the wipe runs once the count exceeds 5, that is on the sixth call.
    /// </summary>
    int deleteNum;

    //Salt para encriptar.
    string salt = "YOUR_SALT_HERE";
    void Start() {
        dBManager = new DBManager();
        // The stored language may end in _DEMO. The suffix is removed so that book keys and update
        // URLs use the plain language code.
        GameState.Instance.ActiveUserLanguaje = dBManager.getLanguaje().Replace("_DEMO","");
        Debug.Log("verison languaje: " + GameState.Instance.ActiveUserLanguaje);
        spinner.SetActive(false);

        //Guardamos por defecto la selección del libro.
        GameState.Instance.ActiveUserUnit = -1;
        GameState.Instance.CurrentBPM = -1;
        GameState.Instance.FromPopUp = false;

        // An undefined language means no version has been chosen, so the version scene is loaded
        // instead. The ES_ES check at the end of Start still runs in this frame, because LoadScene
        // takes effect later.
        if (dBManager.getLanguaje().Equals("undefined")) {

            SceneManager.LoadScene("VersionesScene2", LoadSceneMode.Single);
        } else {
            eligeVer.text = Utilities.getLocalizedMessage("Titulo_Escoje_Idioma");
            userTxt.text = Utilities.getLocalizedMessage("usuario");
            tituloLogin.text = textoIniciarSesion.text = Utilities.getLocalizedMessage("conectar");
            txtSalir.text = Utilities.getLocalizedMessage("salir");
            idiomTxt.text = idiomTxt2.text = Utilities.getLocalizedMessage("idioma");
            btnCancelar.text = Utilities.getLocalizedMessage("cancelar");
            // A stored user gets a silent re-login with the saved email and password, which ends
            // with checkUpdates; without a user, only the update check runs. HasInternet is the
            // value left in GameState before this scene, since Start runs before the first Update.
            if (dBManager.getCurrentUser() != null) {
                userTxt.text = dBManager.getCurrentUser().name;
                if(GameState.Instance.HasInternet)
                    StartCoroutine(metodo4(dBManager.getCurrentUser().email, dBManager.getCurrentUser().pass));
            } else {
                if(GameState.Instance.HasInternet)
                     StartCoroutine(checkUpdates());
                userTxt.text = Utilities.getLocalizedMessage("conectar");
            }
        }
        if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES")) {
            inhabilito2.SetActive(true);
            btnsDemo[1].SetActive(false);
        }
    }

    /// <summary>
    /// Works as a toggle. With a stored user it removes the user locally, resets the label and
    /// unregisters the device through closeSession. Without one it replaces the download panel with
    /// the login panel.
    /// </summary>
    public void goUser() {
        if (dBManager.getCurrentUser() != null) {
            //User y password guardados.
            dBManager.quitUser();
            userTxt.text = Utilities.getLocalizedMessage("conectar");
            StartCoroutine(closeSession());
        } else {
            downloadPanel.SetActive(false);
            userPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Sends one delDevice request per stored product and waits for each reply before sending the
    /// next. The replies are not read. The local products are deleted once every request has
    /// completed, whatever its outcome.
    /// </summary>
    IEnumerator closeSession() {
        //Desactivamos todos los booleanos en bd local y en Servidor
        textPanelState.text = "";
        spinnerPanelState.SetActive(true);
        List<Metronomo> productos = dBManager.getProducts();
        foreach (Metronomo m in productos) {
            // The token is the MD5 of salt, order detail id and device id joined together.
            // BitConverter gives dash-separated pairs such as "A1-B2-…", which become 32 lowercase
            // hex characters once the dashes are removed.
            byte[] asciiValue = Encoding.ASCII.GetBytes(salt + m.idDetail+SystemInfo.deviceUniqueIdentifier);
            byte[] hashValue = MD5.Create().ComputeHash(asciiValue);
            string token = BitConverter.ToString(hashValue).Replace("-", "").ToLower();
            WWWForm form = new WWWForm();
            form.AddField("id_order_detail", m.idDetail);
            form.AddField("function", "delDevice");
            form.AddField("device", SystemInfo.deviceUniqueIdentifier);
            form.AddField("token", token);
            WWW www = new WWW("https://shop.example/itbook/", form);
            yield return www;
        }

        dBManager.deleteAllProducts();
        spinnerPanelState.SetActive(false);

        yield return 0;
    }

    public void closeUser() {
        userPanel.SetActive(false);
    }

    public void goInfo() {
    }

    public void goPutCalle() {
        Application.Quit();
    }

    public void goVersiones() {
        SceneManager.LoadScene("VersionesScene2", LoadSceneMode.Single);
    }

    /// <summary>
    /// number is 1-based: book 2 in ES_ES is looked up as "2_ES_ES", and its ISBN is getIsbns()[1].
    /// The viewer opens only if both checks pass. Otherwise the age is still stored and the
    /// download panel is shown.
    /// </summary>
    public void goNivel(int number) {
        if (dBManager.isDownloadedCuaderno(number +"_" + GameState.Instance.ActiveUserLanguaje) && dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[number -1])) {
            GameState.Instance.ActiveUserAge = number;
            GameState.Instance.ActiveUserUnit = 0;
            GameState.Instance.CurrentPageBookSelected = 0;
            spinner.SetActive(true);
            SceneManager.LoadScene("PrinvipalViewerScene");
        } else {
            GameState.Instance.ActiveUserAge = number;
            downloadPanel.SetActive(true);
        }
    }

    IEnumerator closeLecturaAviso() {
        yield return new WaitForSeconds(.45f);

    }
    IEnumerator timerCloseLecturaAviso() {
        yield return new WaitForSeconds(5.45f);
        StartCoroutine(closeLecturaAviso());
    }

    IEnumerator checkInternetConnection(System.Action<bool> action) {
        WWW www = new WWW("https://google.com");
        yield return www;
        if (www.error != null) {
            action(false);
        } else {
            action(true);
        }
    }
    /// <summary>
    /// Returns a copy of the input with every code unit 65027 removed; all other characters keep
    /// their order.
    /// </summary>
    string ClearString(string strRaw) {
        string strClean = string.Empty;
        for (int i = 0; i < strRaw.Length; i++) {
            Char charCurrent = strRaw[i];
            if (charCurrent != 65027)
                strClean += charCurrent.ToString();
        }
        return strClean;
    }

    /// <summary>
    /// Hashes the password and calls getUser, then calls getBooksBought for the returned customer
    /// id, registering this device with setDevice for each accepted book. It then waits, runs
    /// checkUpdates and waits again before hiding the status panel. The user is saved only when the
    /// book list was fetched and decrypted. A failed decryption exits early with yield break and
    /// skips all of this, checkUpdates included.
    /// </summary>
    public IEnumerator metodo4(string userm4, string pass) {
        yield return 0;
        bool todoOk = false;
        userPanelState.SetActive(true);
        textPanelState.text = "";
        spinnerPanelState.SetActive(true);
        iTween.RotateBy(spinnerPanelState, iTween.Hash("z", -180f, "time", 300f, "easetype", "linear", "looptype", iTween.LoopType.loop));

        string passwordString = pass;
        string userString = userm4;

        // Only the salted password hash is sent. The token ties that hash to the user as MD5(salt
        // + user + passwd), with both values in lowercase hex.
        byte[] asciiValue = Encoding.ASCII.GetBytes(salt + passwordString);
        byte[] hashValue = MD5.Create().ComputeHash(asciiValue);
        string passwd = BitConverter.ToString(hashValue).Replace("-", "").ToLower();


        asciiValue = Encoding.ASCII.GetBytes(salt + userString + passwd);
        hashValue = MD5.Create().ComputeHash(asciiValue);
        string token = BitConverter.ToString(hashValue).Replace("-", "").ToLower();

        Debug.Log("---MEtodo 4--");
        /*------------Login------------------*/
        WWWForm form = new WWWForm();
        form.AddField("user", userString);
        form.AddField("passwd", passwd);
        form.AddField("function", "getUser");
        form.AddField("token", token);
        WWW www = new WWW("https://shop.example/itbook/", form);

        yield return www;
        if (www.error != null) {
            textPanelState.text = www.error;
        } else {

            // AES_Decrypt returns null when decryption throws. The same bytes are then decrypted a
            // second time for use.
            if (AES_Decrypt(www.bytes) == null) {
                Debug.LogError("*** ERROR: No se ha podido desencriptar la cadena recibida del servidor.");
                userPanelState.SetActive(false);
                yield break;
            }

            string respuesta = System.Text.Encoding.ASCII.GetString(AES_Decrypt(www.bytes));
            if (respuesta.Length < 5) {
                //QUE NO EXISTE EL USUARIO O FALLA LA CONTRASEÑA.
                spinnerPanelState.SetActive(false);
                textPanelState.text = Utilities.getLocalizedMessage("noExisteUsuario");
            } else {
                // JsonUtility cannot read a top-level array, so the brackets of the one-element
                // reply are blanked to leave a single object holding id_customer.
                userIdClass user = JsonUtility.FromJson<userIdClass>(respuesta.Replace('[',' ').Replace(']',' '));

                /*------------getBooksBought------------------*/
                asciiValue = Encoding.ASCII.GetBytes(salt + user.id_customer);
                hashValue = MD5.Create().ComputeHash(asciiValue);
                token = BitConverter.ToString(hashValue).Replace("-", "").ToLower();

                form = new WWWForm();

                form.AddField("id_customer", user.id_customer);
                form.AddField("function", "getBooksBought");
                form.AddField("token", token);
                www = new WWW("https://shop.example/itbook/", form);

                yield return www;
                if (www.error != null) {
                    Debug.Log(www.error);
                    spinnerPanelState.SetActive(false);
                    textPanelState.text = www.error;
                } else {

                    if (AES_Decrypt(www.bytes) == null) {
                        Debug.LogError("*** ERROR: No se ha podido desencriptar la cadena recibida del servidor.");
                        userPanelState.SetActive(false);
                        yield break;
                    }
                    respuesta = System.Text.Encoding.ASCII.GetString(AES_Decrypt(www.bytes));
                    // The array reply is wrapped as {"items": …} so that JsonUtility can fill
                    // ProductsData. An empty "[]" gives zero items and the no-purchases message.
                    ProductsData BooksBought = JsonUtility.FromJson<ProductsData>("{\"items\":" + respuesta + "}");
                    Debug.Log("{\"items\":"+respuesta+"}");
                    if (BooksBought.items.Length<1) {
                        //Mensaje de que no hay ningún cuaderno para sincronizar.
                        textPanelState.text = Utilities.getLocalizedMessage("noCOmprasUsuario");
                    }else{

                        bool maxDevices = false;
                        string titulos = "";
                        foreach (ProductItem p in BooksBought.items) {
                            bool valid = false;
                            foreach (string d in p.devices) {
                                if (d.Equals(SystemInfo.deviceUniqueIdentifier)) {
                                    valid = true;
                                }
                            }

                            // A book is accepted when fewer than four devices are registered or
                            // this device is already one of them. With three listed, this device
                            // becomes the fourth; with four listed and this one absent, the book
                            // is refused. Only ISBNs of this app are saved, each followed by a
                            // setDevice request whose reply is awaited but not read.
                            if (( p.devices.Length<4) || valid) {
                                foreach (string i in IdentificadoresAppScript.getIsbns()) {
                                    if (i.Equals(p.isbn)) {
                                        dBManager.saveLibroComprado(p.isbn, p.expiration, p.id_order_detail);

                                        asciiValue = Encoding.ASCII.GetBytes(salt + p.id_order_detail);
                                        hashValue = MD5.Create().ComputeHash(asciiValue);
                                        token = BitConverter.ToString(hashValue).Replace("-", "").ToLower();

                                        form = new WWWForm();
                                        form.AddField("id_order_detail", p.id_order_detail);
                                        form.AddField("function", "setDevice");
                                        form.AddField("device", SystemInfo.deviceUniqueIdentifier);
                                        form.AddField("token", token);

                                        www = new WWW("https://shop.example/itbook/", form);

                                        yield return www;
                                    }
                                }
                            } else {
                                // Refused books that belong to this app are added to the titles
                                // shown in the message and removed from the local products.
                                foreach (string i in IdentificadoresAppScript.getIsbns()) {
                                    if (i.Equals(p.isbn)) {
                                        Debug.Log("aux.book: " + p.ToString()+ ", aux.isbn: "+p.isbn);
                                        titulos+= "\n" + p.book;
                                        maxDevices = true;
                                        dBManager.deleteProduct(i);
                                    }
                                }
                            }
                        }

                        spinnerPanelState.SetActive(false);
                        if (maxDevices) {
                            textPanelState.text = "Número máximo de activaciones superado: \n"+titulos;
                            textPanelState.fontSize=45;
                        } else {
                            textPanelState.text = Utilities.getLocalizedMessage("siComprasUser");
                        }
                    }
                    todoOk = true;
                }
            }
        }
        // Every path that did not yield break reaches this point, including failed requests and
        // unknown users.
        yield return new WaitForSeconds(2.0f);
        yield return StartCoroutine(checkUpdates());
        yield return new WaitForSeconds(2.0f);
        userPanelState.SetActive(false);
        if (todoOk) {
            CurrentUser nueUser = new CurrentUser();
            // The display name is the part of the email before the first '@'. The raw password is
            // stored so that Start can repeat this login.
            nueUser.name = userString.Split('@')[0];
            nueUser.email = userString;
            nueUser.pass = passwordString;
            nueUser.version = GameState.Instance.ActiveUserLanguaje;
            dBManager.saveUser(nueUser);
            userTxt.text = nueUser.name;
            userPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Método que comprueba si hay alguna actualizacion de algún libro y lo borra automáticamente.
    /// </summary>
    /// <returns></returns>
    IEnumerator checkUpdates() {
        // Checks only books 1 and 2, and only those already downloaded. A failed request counts as
        // version 0; otherwise the reply text must parse as an integer. When shouldUpdateCuaderno
        // agrees, the book's folder under persistentDataPath, for example "1_ES_ES", is deleted
        // recursively.
        Debug.Log("Version: " + GameState.Instance.ActiveUserLanguaje);
        for (int i = 1; i <= 2; i++) {
            if (dBManager.isDownloadedCuaderno(i+"_" + GameState.Instance.ActiveUserLanguaje)) {

                textPanelState.text = Utilities.getLocalizedMessage("ActualizacionTxt");
                string version = "";
                WWW www = new WWW("https://updates.example/Lantatra/" + GameState.Instance.ActiveUserLanguaje + "/Book" + i + ".json");
                yield return www;
                DBManager db = new DBManager();
                if (www.error == null) {
                    version = www.text;
                } else {
                    version = "0";
                }

                if (db.shouldUpdateCuaderno(i +"_"+GameState.Instance.ActiveUserLanguaje, int.Parse(version))) {
                    Debug.Log("Tenemos que borrar el libro: "+ Application.persistentDataPath + "/"+i+ "_" + GameState.Instance.ActiveUserLanguaje);
                    Directory.Delete(Application.persistentDataPath + "/"+ i + "_" + GameState.Instance.ActiveUserLanguaje,true);
                }
            }
        }
        yield return 0;
    }



    /// <summary>
    /// Invoca a metodo 4 pasando parámetros de login y password.
    /// </summary>
    public void login() {
        StartCoroutine(metodo4(mail.text,password.text));
    }
    public void salir() {
        Application.Quit();
    }

    void Update() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            GameState.Instance.HasInternet = false;
        } else {
            GameState.Instance.HasInternet = true;
        }
        // A purchased book hides its demo button. For an unpurchased book in ES_ES, only the
        // second demo button is hidden, so when i is 0 the first button keeps its state.
        // Everywhere else the demo button is shown.
        for (int i = 0; i < 2; i++) {
            if (dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[i])) {
                btnsDemo[i].SetActive(false);

            } else if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES")) {
                inhabilito2.SetActive(true);
                btnsDemo[1].SetActive(false);
            } else {
                btnsDemo[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each call adds to the count. From the sixth call on, it deletes all of persistentDataPath
    /// recursively and quits, or shows the path when that folder does not exist.
    /// </summary>
    public void delete() {
        deleteNum++;
        if (deleteNum > 5) {
            if (Directory.Exists(Application.persistentDataPath)) {
                        txtversion.text = "Borrado, cerrar y abrir";
                        Directory.Delete(Application.persistentDataPath, true);
                        Application.Quit();
                    } else {
                        txtversion.text = "Error, borrar a mano: " + Application.persistentDataPath;
                    }
        }
    }

    /// <summary>
    /// The text is turned into bytes as ASCII, so it must already hold the ciphertext as
    /// single-byte characters; any character above 127 becomes '?'.
    /// </summary>
    public string DecryptFile(string textToDecript) {
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(textToDecript);
        return System.Text.Encoding.ASCII.GetString(AES_Decrypt(inputBytes));
    }

    /// <summary>
    /// Decrypts AES in CBC mode with a fixed key and IV, writing the ciphertext through a
    /// write-mode CryptoStream into a memory stream. Close processes the last block and strips the
    /// padding before ToArray reads the plaintext. Any exception, such as bad padding, is logged
    /// and gives null.
    /// </summary>
    public byte[] AES_Decrypt(byte[] bytesToBeDecrypted) {
        byte[] decryptedBytes = null;
        try {
            using (MemoryStream ms = new MemoryStream()) {

                using (RijndaelManaged AES = new RijndaelManaged()) {
                    AES.KeySize = 256;
                    AES.BlockSize = 128;

                    AES.Key = System.Text.Encoding.ASCII.GetBytes("YOUR_AES_KEY_16B");
                    AES.IV = System.Text.Encoding.ASCII.GetBytes("YOUR_AES_IV_16B_");
                    AES.Mode = CipherMode.CBC;
                    using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write)) {
                        cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                        cs.Close();
                    }
                    decryptedBytes = ms.ToArray();

                }
            }
        } catch (Exception e) {
            Debug.LogError("*** ERROR [AgeSelectorScript] : Error al desencriptar la cadena. Exception: " + e.ToString());
        }
        return decryptedBytes;
    }
}
