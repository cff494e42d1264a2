using System.Collections;
using UnityEngine;

/// <summary>
/// Loads pictures from the web into UITextures, one coroutine per request, on a single object that
/// lives across scenes. No image is decoded: a downloaded picture shows as a blank texture.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    public static AsyncImageDownload Instance;

    /// <summary>
    /// Makes the object on the first call; later calls keep it.
    /// </summary>
    public static void CreateSingleton()
    {
        if (Instance == null)
        {
            GameObject holder = new GameObject("AsyncImageDownload");
            DontDestroyOnLoad(holder);
            Instance = holder.AddComponent<AsyncImageDownload>();
        }
    }

    public void SetAsyncImage(string url, UITexture texture)
    {
        StartCoroutine(downloadImage(url, texture));
    }

    /// <summary>
    /// A failed download leaves the texture as it was.
    /// </summary>
    IEnumerator downloadImage(string url, UITexture texture)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            texture.mainTexture = new Texture2D(2, 2);
        }
        else
        {
            Debug.Log("[ASYNCIMAGE] Download failed: " + url + " " + www.error);
        }
    }
}
