/*
 * Loads one Sprite from an AssetBundle under StreamingAssets/bundles/android into a UI Image,
 * hiding the image by zeroing its alpha until the sprite arrives. Load builds a LoadEntity and
 * runs the LoadBundle coroutine on GameApp.Instance. Two static dictionaries, shared by every
 * instance and keyed by full bundle path, hold the loaded bundle and the entries waiting for it,
 * so simultaneous requests for one bundle share a single load. Once served, the bundle is dropped
 * from the cache and unloaded, so a later request loads it again. LoadInEditor does this
 * synchronously, without hiding the image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;

public class BundleTextureLoader : MonoBehaviour
{
    public class LoadEntity
    {
        public string bundlePath;
        public string assetPath;
        Color _initColor;
        Image _displayImage;
        public bool setNativeSize = true;

        public LoadEntity(string bundlePath, string assetPath, Image displayImage=null, bool setNativeSize = true)
        {
            this.bundlePath = bundlePath;
            this.assetPath = assetPath;
            this.displayImage = displayImage;
            this.setNativeSize = setNativeSize;
        }

        public Color initColor
        {
            get { return _initColor; }
        }

        /// <summary>
        /// Setting the image records its current color as initColor, which is restored after
        /// loading; Load relies on this happening before it zeroes the alpha, otherwise the
        /// restored color would be transparent.
        /// </summary>
        public Image displayImage
        {
            get {return _displayImage;}
            set {
                _displayImage=value;
                if(_displayImage!=null)
                {
                    _initColor = _displayImage.color;
                }
            }
        }
    }



    [SerializeField]
    string m_BundlePath;
    [SerializeField]
    string m_SpritePath;
    [SerializeField]
    Image m_DisplayImage;
    [SerializeField]
    bool m_SetNativeSize = true;
    [SerializeField]
    bool m_LoadOnStart = true;

    void Start()
    {
        if (m_LoadOnStart)
        {
            Load();
        }
    }

    string GetBundleFullPath(string bundlePath)
    {
        return System.IO.Path.Combine(Application.streamingAssetsPath, "bundles/android/" + bundlePath);
    }
    static Dictionary<string,AssetBundle> bundleDict = new Dictionary<string,AssetBundle>();
    static Dictionary<string, List<LoadEntity>> entityDict = new Dictionary<string, List<LoadEntity>>();

    IEnumerator LoadBundle(LoadEntity entity)
    {
        string filePath = GetBundleFullPath(entity.bundlePath);
        // The entity is queued before any load starts, so whichever request obtains the bundle
        // serves every entity waiting on that path.
        if(!entityDict.ContainsKey(filePath))
        {
            entityDict.Add(filePath, new List<LoadEntity>());
        }
        entityDict[filePath].Add(entity);
        AssetBundle _assetBundle = null;
        if(bundleDict.ContainsKey(filePath))
        {
            _assetBundle = bundleDict[filePath];
        }
        else if(filePath.Contains("://"))
        {
            // URL paths, as streamingAssetsPath is on Android, go through WWW; plain file paths
            // load synchronously in the branch below.
            WWW www = new WWW(filePath);
            // The null entry marks the bundle as loading: a request arriving meanwhile takes the
            // cached branch, gets null, and leaves its entity for this request to serve.
            bundleDict.Add(filePath, null);
            yield return www;
            _assetBundle = www.assetBundle;
            www.Dispose();
            // A failed load leaves no entry, so the next request loads the bundle again.
            if (_assetBundle != null) bundleDict[filePath] = _assetBundle; else bundleDict.Remove(filePath);
        }
        else
        {
            _assetBundle = AssetBundle.LoadFromFile(filePath);
            if (_assetBundle != null) bundleDict.Add(filePath,_assetBundle);
        }
        yield return null;
        // If the bundle failed to load, the waiting entries stay queued with their images
        // transparent until a later request loads the bundle and serves them too. A request that
        // found the bundle already loaded this frame finds its queue served and gone.
        if (_assetBundle != null && entityDict.ContainsKey(filePath))
        {
            foreach (var e in entityDict[filePath])
            {
                if (e.displayImage != null)
                {
                    e.displayImage.sprite = _assetBundle.LoadAsset<Sprite>(e.assetPath);
                    e.displayImage.color = e.initColor;
                    if (e.setNativeSize)
                    {
                        e.displayImage.SetNativeSize();
                    }
                }
            }
            entityDict.Remove(filePath);
            bundleDict.Remove(filePath);
            // Unload(false) frees the bundle but keeps the sprites already assigned to images.
            _assetBundle.Unload(false);
        }
        yield break;
    }
    public void Load()
    {
        if (m_DisplayImage == null)
        {
            m_DisplayImage = GetComponent<Image>();
        }
        LoadEntity entity = new LoadEntity(m_BundlePath, m_SpritePath, m_DisplayImage, m_SetNativeSize);
        if (m_DisplayImage != null)
        {
            Color c=m_DisplayImage.color;
            m_DisplayImage.color = new Color(c.r, c.g, c.b, 0);
        }
        // Running the coroutine on GameApp.Instance lets it finish even if this object is disabled
        // or destroyed in the meantime.
        GameApp.Instance.StartCoroutine(LoadBundle(entity));
    }
    public void LoadInEditor()
    {
        string filePath = GetBundleFullPath(m_BundlePath);
        AssetBundle _assetBundle = null;
        if (bundleDict.ContainsKey(filePath))
        {
            _assetBundle = bundleDict[filePath];
        }
        else
        {
            _assetBundle = AssetBundle.LoadFromFile(filePath);
            if (_assetBundle != null) bundleDict.Add(filePath, _assetBundle);
        }
        if (_assetBundle != null)
        {
            if (m_DisplayImage == null)
            {
                m_DisplayImage = GetComponent<Image>();
            }
            if (m_DisplayImage != null)
            {
                
                // This path neither hides the image nor restores its color; the sprite is set at
                // once and the bundle is unloaded straight away.
                m_DisplayImage.sprite = _assetBundle.LoadAsset<Sprite>(m_SpritePath);
                if (m_SetNativeSize)
                {
                    m_DisplayImage.SetNativeSize();
                }
            }
            bundleDict.Remove(filePath);
            _assetBundle.Unload(false);
        }
        
    }
}
