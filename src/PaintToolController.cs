/*
 * Lets the first touch paint into the texture of the Lienzo object. Start copies that texture's
 * pixels into colors32Draw. On each touched frame, Update turns the touch into a point relative to
 * Lienzo. Draw scales that point to pixels and joins it to the previous one with a Bresenham line,
 * and DrawPoint stamps a square brush into the array. The whole array is then written back to the
 * texture. hasPrevious is cleared whenever no finger is down, so separate touches start new
 * strokes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class PaintToolController : MonoBehaviour {
    public int brushSize = 4;
    public Transform Brush;
    public Transform Lienzo;
    public Color brushColor = Color.green;
    public Color backgroundColor = Color.white;


    private Texture2D texLienzo;
    private Color32[] colors32Draw;
    private int texWidth;
    private int texHeight;
    /// <summary>
    /// Holds brushSize² copies of brushColor, built in Start. DrawPoint indexes it up to brushSize²
    /// - 1, so brushSize must not grow after Start.
    /// </summary>
    private List<Color> fill = new List<Color>();
    private Vector2 previousPoint = Vector2.zero;
    private bool hasPrevious;
    bool touching;



    private Camera viewCamera;

    void Start() {
        touching = false;
		Debug.Log("---------------- Cargando textura lienzo.");
        // The texture must be a readable Texture2D. Its pixels are copied once; later painting
        // edits that copy and uploads it whole.
        this.texLienzo = (Texture2D)Lienzo.GetComponent<Renderer>().material.mainTexture;
        texWidth = texLienzo.width;
        texHeight = texLienzo.height;
        this.colors32Draw = (Lienzo.GetComponent<Renderer>().material.mainTexture as Texture2D).GetPixels32();
		Debug.Log("---------------- Cargando textura lienzo.OK.");

        for (int n = 0; n < brushSize * brushSize; n++) {
            fill.Add(brushColor);
        }
        // Update needs this camera to build rays; a missing camera is only logged here.
        viewCamera = tk2dCamera.Instance.GetComponent<Camera>();
        if (viewCamera == null) {
            Debug.Log("No hay camara.");
        }
    }

    void Update() {
        if (Input.touchCount >= 1) {
            Touch touch = Input.GetTouch(0);

            Ray ray = this.viewCamera.ScreenPointToRay(touch.position);
            Debug.Log("SCREENHEIGHT" + Screen.height + "      RAY POSITION : " + ray.GetPoint(0).x + "," + ray.GetPoint(0).y);
            // GetPoint(0) is the ray origin in world units. Subtracting Lienzo.position makes the
            // point relative to the canvas origin.
            Draw(ray.GetPoint(0) - Lienzo.position);
        } else {
            hasPrevious = false;
        }
    }



    private void gotoBack() {
        Application.LoadLevel("MainMenu_scene");
    }

    private List<Vector3> TouchedPoints = new List<Vector3>();
    /// <summary>
    /// Places copies of Brush at z = -1: one copy at a lone point, or twenty along the last segment
    /// with t = 0.05, 0.15, …, 1.95. Vector3.Lerp clamps t to 1, so the last ten copies sit on the
    /// newest point.
    /// </summary>
    IEnumerator PaintBrush() {
        if (TouchedPoints.Count == 0) { yield break; }
        if (TouchedPoints.Count <= 1) {
            Vector3 ptBrush = TouchedPoints[TouchedPoints.Count - 1];
            Instantiate(Brush, new Vector3(ptBrush.x, ptBrush.y, -1), Quaternion.identity).gameObject.SetActive(true);
            Debug.Log(">>>>>>> Poniendo punto unico.");
        } else {
            Vector3 vActual = TouchedPoints[TouchedPoints.Count - 1];
            Vector3 vAnterior = TouchedPoints[TouchedPoints.Count - 2];
            float lerpSteps = 0.05f;

            for (int i = 0; i < 20; i++) {
                Vector3 v = Vector3.Lerp(vAnterior, vActual, lerpSteps);
                Instantiate(Brush, new Vector3(v.x, v.y, -1), Quaternion.identity).gameObject.SetActive(true);
                lerpSteps += 0.1f;
            }
        }


        yield return 0;
    }


    /// <summary>
    /// For a lone point, writes a seven-pixel cross. Otherwise, writes twenty interpolated pixels
    /// between the last two points, calling Apply after each one.
    /// </summary>
    IEnumerator PaintPixel() {
        Texture2D texture = (Texture2D)Lienzo.GetComponent<Renderer>().material.mainTexture;


        Color color = new Color(0f, 0f, 255f, 1f);

        if (TouchedPoints.Count == 0) { yield break; }
        if (TouchedPoints.Count <= 1) {
            Vector3 vActual = TouchedPoints[TouchedPoints.Count - 1];
            texture.SetPixel((int)vActual.x, (int)vActual.y, color);
            texture.SetPixel((int)vActual.x - 1, (int)vActual.y - 1, color);
            texture.SetPixel((int)vActual.x + 1, (int)vActual.y + 1, color);
            texture.SetPixel((int)vActual.x + 1, (int)vActual.y, color);
            texture.SetPixel((int)vActual.x, (int)vActual.y + 1, color);
            texture.SetPixel((int)vActual.x, (int)vActual.y - 1, color);
            texture.SetPixel((int)vActual.x - 1, (int)vActual.y, color);

            texture.Apply();
        } else {
            Vector3 vActual = TouchedPoints[TouchedPoints.Count - 1];
            Vector3 vAnterior = TouchedPoints[TouchedPoints.Count - 2];
            float lerpSteps = 0.05f;

            for (int i = 0; i < 20; i++) {
                Vector3 v = Vector3.Lerp(vAnterior, vActual, lerpSteps);
                texture.SetPixel((int)v.x, (int)v.y, color);
                texture.Apply();
                lerpSteps += 0.1f;
            }
        }
        yield return 0;
    }

    /// <summary>
    /// Copies the canvas into a temporary render texture and draws the brush texture as a 10-unit
    /// square centred on the newest point. It then reads the result back and releases the temporary
    /// texture. ReadPixels reads from RenderTexture.active, so that must stay set until the read is
    /// done.
    /// </summary>
    IEnumerator PaintRenderTexture() {
        Texture2D texture = (Texture2D)Lienzo.GetComponent<Renderer>().material.mainTexture;
        Texture2D texture2 = (Texture2D)Brush.GetComponent<Renderer>().material.mainTexture;

        if (TouchedPoints.Count == 0) { yield break; }
        Vector3 vActual = TouchedPoints[TouchedPoints.Count - 1];
        float size = 10;

        int textureWidth = texture.width;
        int textureHeight = texture.height;

        RenderTexture temp = RenderTexture.GetTemporary(textureWidth, textureHeight, 0, RenderTextureFormat.ARGB32);

        Graphics.Blit(texture, temp);
        RenderTexture.active = temp;
        float halfSize = size / 2;
        Graphics.DrawTexture(new Rect(vActual.x - halfSize, vActual.y - halfSize, size, size), texture2);
        texture.ReadPixels(new Rect(0, 0, textureWidth, textureHeight), 0, 0, true);
        texture.Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(temp);
        yield return 0;
    }

    IEnumerator Paint32(Vector2 point) {
        Debug.Log("-------------> Pintando.");
        Debug.Log("-------------> Pintando.OK");
        yield return 0;
    }

    /// <summary>
    /// colors32Draw is row-major, so pixel (x, y) is at y * texWidth + x. Pixels outside the
    /// texture are skipped, which clips strokes at the edge instead of wrapping them.
    /// </summary>
    void DrawPoint(Vector2 point) {
        int pointX = (int)point.x;
        int pointY = (int)point.y;
        int r = this.brushSize / 2;
        int j = 0;
        int i = 0;

        // Size 2 gives r = 1 and covers x-1..x. Size 1 gives r = 0 and covers only the point.
        if (this.brushSize < 3) {
            for (int y = pointY - r; y < pointY - r + brushSize; y++) {

                for (int x = pointX - r; x < pointX - r + this.brushSize; x++) {

                    if (x >= 0 && x < this.texWidth && y >= 0 && y < this.texHeight) {

                        this.colors32Draw[y * this.texWidth + x] = this.brushColor;
                    }
                }
            }
        } else 
        {
            // The range runs from point - r to point + r, but the counters i (rows) and j
            // (columns) stop after brushSize steps. So size 4 (r = 2) covers x-2..x+1, and size 5
            // covers x-2..x+2.
            for (int x= pointX - r; x <= pointX + r; x++) {
                i = 0;
                for (int y= pointY - r; y <= pointY + r; y++) {
                    //Pintando textura.
                    if (x >= 0 && x < this.texWidth && y >= 0 && y < this.texHeight) {
                        
                        //Dibuja sin transparencias.
                        if (this.brushColor.Equals(this.fill[i * this.brushSize + j])) {
                            // Painting with the background colour erases: the pixel gets the
                            // background RGB with alpha 0.
                            if (this.brushColor!=this.backgroundColor) {
                                this.colors32Draw[y * this.texWidth + x] = this.brushColor;
                            } else {
                                this.colors32Draw[y * this.texWidth + x] = new Color32((byte)(this.backgroundColor.r * 255), (byte)(this.backgroundColor.g * 255), (byte)(this.backgroundColor.b * 255), 0);
                            }
                                
						}
					}

					i++;
					if (i == this.brushSize) {
						break;
					}
				}
				j++;
				if (j == this.brushSize) {
					break;
				}
			}
		}
	}

	void Draw(Vector2 point) {
		// Maps canvas-relative units to pixels. With localScale.x = 2 and a 512-pixel-wide
		// texture, point.x = 0.5 gives 0.5 / 2 * 512 = 128.
		int x = (int)((point.x / Lienzo.transform.localScale.x) * this.texWidth);
		int y = (int)((point.y / Lienzo.transform.localScale.y) * this.texHeight);
		point = new Vector2(x, y);
        Debug.Log("Punto dibujando: " + x + ", " + y);
		// Draws a Bresenham line from the previous pixel, so fast moves leave no gaps. err tracks
		// which axis lags behind, and each loop steps x, y or both.
		if (this.hasPrevious) {
			int x1 = (int)previousPoint.x;
			int y1 = (int)this.previousPoint.y;
			int xabs = (int)Mathf.Abs(point.x - x1);
			int yabs = (int)Mathf.Abs(point.y - y1);
			int dirX = -1;
			if (x1 < point.x) {
				dirX = 1;
			}
			int dirY = -1;
			if (y1 < point.y) {
				dirY = 1;
			}
            // Brushes over 40 pixels step brushSize/10 pixels at a time, 5 for size 50. Each step
            // is clamped to the end point, so the loop still lands on it and stops.
            if (this.brushSize > 40) {
                dirX = dirX * (this.brushSize/10);
                dirY = dirY * (this.brushSize / 10);
            }
			int err = xabs - yabs;
			while (true) {
                this.DrawPoint(new Vector2(x1, y1));
				if (x1 == (int)point.x && y1 == (int)point.y) {
					break;
				}
				int err2 = 2 * err;
				if (err2 > -yabs) {
					err -= yabs;
					x1 += dirX;
                    if ((dirX > 0 && x1 > (int)point.x) || (dirX < 0 && x1 < (int)point.x)) {
                        x1 = (int)point.x;
                    }
				}
				if (err2 < xabs) {
					err += xabs;
					y1 += dirY;
                    if ((dirY > 0 && y1 > (int)point.y) || (dirY < 0 && y1 < (int)point.y)) {
                        y1 = (int)point.y;
                    }
				}
			}
		} else {
            this.DrawPoint(point);
		}
		// Uploads the whole array, then makes this point the start of the next segment.
		Texture2D texture = (Lienzo.GetComponent<Renderer>().material.mainTexture as Texture2D);
		texture.SetPixels32(this.colors32Draw);
		texture.Apply();
		this.hasPrevious = true;
		this.previousPoint = point;
	}
	
	
}
