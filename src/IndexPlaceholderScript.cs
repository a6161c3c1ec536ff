/*
 * Shows one two-page spread of a PDF as an index thumbnail. The index view starts
 * updateWithPdfDocument as a coroutine with the spread's first page, which labels the entry, tints
 * it if that page is selected and renders both page textures. Tapping it through goToPage stores
 * that page as selected in the shared game state and asks the main view to jump there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using Paroxe.PdfRenderer;

public class IndexPlaceholderScript : MonoBehaviour
{
    public RawImage page1;
    public RawImage page2;
    public UnityEngine.UI.Text texto;

    /// <summary>
    /// First page of the spread, read by goToPage and by the index view when it recolors entries.
    /// </summary>
    public int pageInit;
    public MainViewScript parent;

    // Start is called before the first frame update
    void Start()
    {
    }

    public IEnumerator updateWithPdfDocument(PDFDocument pdfDocument, int page)
    {
        // Waits one frame, so the work runs after the caller's loop iteration has moved on.
        yield return 0;

        pageInit = page;

        // For page 4 the label reads "4-5", even when page 5 does not exist.
        texto.text = page + "-" + (page + 1);

        // Only the entry matching the selected page gets an opaque tint picked by the active
        // user's age, 1 to 6, with white text. An age outside that range leaves the current tint
        // as it is. Every other entry becomes fully transparent with black text.
        if (page == GameState.Instance.CurrentPageBookSelected) {
          
            switch (GameState.Instance.ActiveUserAge)
            {
                case 1:
                    GetComponent<RawImage>().color = new Color(0f / 255f, 176f / 255f, 163f / 255f, 255f / 255f);
                    break;

                case 2:
                    GetComponent<RawImage>().color = new Color(227f / 255f, 136f / 255f, 158f / 255f, 255f / 255f);
                    break;

                case 3:
                    GetComponent<RawImage>().color = new Color(36f / 255f, 182f / 255f, 198f / 255f, 255f / 255f);
                    break;

                case 4:
                    GetComponent<RawImage>().color = new Color(130f / 255f, 187f / 255f, 73f / 255f, 255f / 255f);
                    break;

                case 5:
                    GetComponent<RawImage>().color = new Color(226f / 255f, 197f / 255f, 151f / 255f, 255f / 255f);
                    break;

                case 6:
                    GetComponent<RawImage>().color = new Color(109f / 255f, 214f / 255f, 218f / 255f, 255f / 255f);
                    break;

                default:
                    break;
            }

            texto.color = new Color(1, 1, 1, 1);
        } else {
            GetComponent<RawImage>().color = new Color(1, 1, 1, 0);

            texto.color = new Color(0, 0, 0, 1);
        }

        PDFRenderer renderer = new PDFRenderer();
        // Each thumbnail is rendered at 89x128. With an odd page count the last spread has no
        // right page, and page2 stays empty.
        Texture2D tex1 = renderer.RenderPageToTexture(pdfDocument.GetPage(page),89,128);
        tex1.filterMode = FilterMode.Bilinear;
        tex1.anisoLevel = 0;
        page1.texture = tex1;

        // With 5 pages, the spread at page 4 skips this block because 5 is not below 5.
        if (page + 1 < pdfDocument.GetPageCount()) {
            Texture2D tex2 = renderer.RenderPageToTexture(pdfDocument.GetPage(page+1), 89, 128);
            tex2.filterMode = FilterMode.Bilinear;
            tex2.anisoLevel = 0;
            page2.texture = tex2;
        }
    }

    public void goToPage() {

        new IndexesScript();
        GameState.Instance.CurrentPageBookSelected = pageInit;

        parent.goToPage(GameState.Instance.CurrentPageBookSelected);
    }
}
