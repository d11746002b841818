/*
 * Each click starts a coroutine that loads the next numbered PNG from StreamingAssets/Sprites and
 * shows it in the assigned UI Image.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AY_StreamingAssets_Test : MonoBehaviour {
    public UnityEngine.UI.Image image;
    private int index=0;
	void Start () {
	
	}
	
	void Update () {
	
	}
    void OnGUI()
    {
        GUILayout.BeginVertical();
        if(GUILayout.Button("Load image-------------",GUILayout.Height(Screen.height/10)))
        {
            index++;
            // The number cycles 2, 3, … 30, 1, 2: index 29 gives 29 % 30 + 1 = 30, and index 30
            // gives 1. D3 pads it to three digits, so 7 becomes 007.
            StartCoroutine(LoadImageEnumerator(index % 30+1));
        }
        GUILayout.EndVertical();
    }
    IEnumerator LoadImageEnumerator(int i)
    {
        string imagePath = System.IO.Path.Combine("file:///" + Application.streamingAssetsPath, "Sprites/" + i.ToString("D3") + ".png");
        Debug.Log(imagePath);
        using (WWW www = new WWW(imagePath))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // LoadImageIntoTexture resizes the texture to the PNG's own size, so 256×256 is
                // only a starting size; the sprite's zero pivot is its bottom-left corner.
                Texture2D t2d = new Texture2D(256, 256);
                Texture2D t = new Texture2D(256, 256);
                www.LoadImageIntoTexture(t2d);
                image.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), Vector2.zero);
            }
            else
            {
                Debug.Log("Error: " + www.error);
            }
        }
    }
}
