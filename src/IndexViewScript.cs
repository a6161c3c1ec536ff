/*
 * Builds a scrollable index of two-page thumbnails from a PDF and repaints their highlight when
 * the selected page changes. paintIndex runs once per component, cloning the hidden template entry
 * for every even page index and starting that entry's render. updateAgain later walks the created
 * entries and recolors each against the shared selected page, using the same rules each entry
 * applies when first drawn.
 */
using UnityEngine;


using System.Collections.Generic;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using System.Collections;

public class IndexViewScript : MonoBehaviour
{
    public GameObject m_ThumbnailItemPrefab;

    public GameObject scrollBar;
    public ScrollRect scrollRect;
    public RectTransform contentPanel;

    private List<IndexPlaceholderScript> m_ThumbnailList;
    /// <summary>
    /// Set before the first clone is made, so a second paintIndex call that starts while the first
    /// is still yielding exits at once.
    /// </summary>
    private bool initialized = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    public IEnumerator paintIndex(PDFDocument m_Document) {
        if(initialized == true ) {
            yield break;
        }
          

        m_ThumbnailList = new List<IndexPlaceholderScript>();

        initialized = true;

        int pageCount = m_Document.GetPageCount();

        // The template stays hidden and only its clones show. Because SetParent is passed false,
        // the clones keep their local layout values under the template's parent.
        m_ThumbnailItemPrefab.gameObject.SetActive(false);

        for (int i = 0; i < pageCount;)
        {
            IndexPlaceholderScript item = Instantiate<GameObject>(m_ThumbnailItemPrefab).GetComponent<IndexPlaceholderScript>();

            item.transform.SetParent(m_ThumbnailItemPrefab.transform.parent, false);
            item.gameObject.SetActive(true);

            StartCoroutine(item.updateWithPdfDocument(m_Document, i));

            // The 0.15 second pause between entries spreads rendering over time. An entry joins
            // the list only after its pause, so updateAgain can miss the newest entry.
            yield return new WaitForSeconds(0.15f);
            m_ThumbnailList.Add(item);

            // Stepping by two starts entries at pages 0, 2, 4 and so on, so a 7-page document gets
            // four entries.
            i += 2;
        }
    }

    public void updateAgain() {
        // Before paintIndex has run there is no list, so there is nothing to recolor.
        if(m_ThumbnailList == null) {
            return;
        }

        Debug.Log("tendria que actualizar to");
        foreach (IndexPlaceholderScript thumbPlaceHolder in m_ThumbnailList) {
            if (thumbPlaceHolder.pageInit == GameState.Instance.CurrentPageBookSelected) {
                switch (GameState.Instance.ActiveUserAge) {
                    case 1:
                        thumbPlaceHolder.GetComponent<RawImage>().color = new Color(0f / 255f, 176f / 255f, 163f / 255f, 255f / 255f);
                        break;

                    case 2:
                        thumbPlaceHolder.GetComponent<RawImage>().color = new Color(227f / 255f, 136f / 255f, 158f / 255f, 255f / 255f);
                        break;

                    case 3:
                        thumbPlaceHolder.GetComponent<RawImage>().color = new Color(36f / 255f, 182f / 255f, 198f / 255f, 255f / 255f);
                        break;

                    case 4:
                        thumbPlaceHolder.GetComponent<RawImage>().color = new Color(130f / 255f, 187f / 255f, 73f / 255f, 255f / 255f);
                        break;

                    case 5:
                        thumbPlaceHolder.GetComponent<RawImage>().color = new Color(226f / 255f, 197f / 255f, 151f / 255f, 255f / 255f);
                        break;

                    case 6:
                        thumbPlaceHolder.GetComponent<RawImage>().color = new Color(109f / 255f, 214f / 255f, 218f / 255f, 255f / 255f);
                        break;

                    default:
                        break;
                }
            thumbPlaceHolder.texto.color = new Color(1, 1, 1, 1);
            } else {
                thumbPlaceHolder.GetComponent<RawImage>().color = new Color(1, 1, 1, 0);

                thumbPlaceHolder.texto.color = new Color(0, 0, 0, 1);
        }

        }
    }

    public void SnapTo(RectTransform target) {
    }
}
