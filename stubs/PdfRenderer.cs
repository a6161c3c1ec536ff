// Stand-in for the Paroxe PDF renderer: documents are opened with PdfPig; rendering gives a blank texture of
// the size asked, as the renderer is not rebuilt.
using UglyToad.PdfPig;
using UnityEngine;

namespace Paroxe.PdfRenderer {
    public class PDFDocument {
        readonly PdfDocument document;

        public PDFDocument(string filePath, string password) {
            document = PdfDocument.Open(filePath, new ParsingOptions { Password = password });
        }

        public int GetPageCount() => document.NumberOfPages;

        /// <summary>The page at the 0-based index; a page the file doesn't have fails.</summary>
        public PDFPage GetPage(int index) {
            document.GetPage(index + 1);
            return new PDFPage();
        }
    }

    public class PDFPage { }

    public class PDFRenderer {
        public Texture2D RenderPageToTexture(PDFPage page, int width, int height) => new Texture2D(width, height);
    }
}
