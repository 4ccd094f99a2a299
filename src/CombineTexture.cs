using UnityEngine;
using System.Collections;


/// <summary>
/// 一个将车体的材质结合起来的插件
/// </summary>
public class CombineTexture : MonoBehaviour
{
    public Camera cam;
    public RenderTexture tex;

    void Awake()
    {
        // Needs an object tagged SkinCamera that has a Camera, else the lookup throws.
        var skin = GameObject.FindGameObjectWithTag("SkinCamera");
        cam = skin.GetComponent<Camera>();
    }

    // Use this for initialization
    void Start()
    {
        tex = new RenderTexture(288, 320, 16, RenderTextureFormat.ARGB32);
        cam.targetTexture = tex;
        // Anti-aliasing is set after the texture is handed to the camera but before anything is
        // drawn to it.
        tex.antiAliasing = 8;

        gameObject.GetComponent<UITexture>().mainTexture = tex;

        RefreshTexture();
    }

    public void RefreshTexture()
    {
        // A texture dropped by OnDisable is made again first, as Start makes it.
        if (tex == null)
        {
            Start();
            return;
        }
        StartCoroutine(RefreshTextureC());
    }

    /// <summary>
    /// The skin camera is on for two frames, enough to draw into the texture, then off so it does
    /// not draw every frame.
    /// </summary>
    IEnumerator RefreshTextureC()
    {
        tex.Release();
        cam.enabled = true;
        yield return null;
        yield return null;
        cam.enabled = false;
    }

    /// <summary>
    /// Drops the texture when disabled; the next RefreshTexture makes it again.
    /// </summary>
    void OnDisable()
    {
        if (cam != null)
        {
            cam.targetTexture = null;
        }
        gameObject.GetComponent<UITexture>().mainTexture = null;
        Destroy(tex);
        tex = null;
    }

}
