// Stand-in for the phone camera plug-ins (AndroidCamera, IOSCamera): saving an image writes a PNG into a gallery folder and reports it.
using UnityEngine;

public class GallerySaveResult
{
    public string imagePath { get; private set; }
    public bool IsSucceeded { get; private set; }

    public GallerySaveResult(string path, bool succeeded)
    {
        imagePath = path;
        IsSucceeded = succeeded;
    }

    // The gallery is the folder GALLERY_DIR names, else Gallery in the temp folder.
    internal static GallerySaveResult Save(Texture2D texture, string name)
    {
        // Here the image only goes to a folder on disk, while the real Android plug-in adds it to
        // the device's photo gallery.
        string dir = Environment.GetEnvironmentVariable("GALLERY_DIR") ?? Path.Combine(Path.GetTempPath(), "Gallery");
        string path = Path.Combine(dir, name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
        try
        {
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, texture.EncodeToPNG());
            Debug.Log("Gallery: saved " + path);
            return new GallerySaveResult(path, true);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Gallery: save failed: " + e.Message);
            return new GallerySaveResult(path, false);
        }
    }
}

public class AndroidCamera
{
    static AndroidCamera s_Instance;

    public static AndroidCamera Instance
    {
        get { return s_Instance ?? (s_Instance = new AndroidCamera()); }
    }

    public event Action<GallerySaveResult> OnImageSaved;

    public void SaveImageToGallery(Texture2D texture, string name)
    {
        GallerySaveResult result = GallerySaveResult.Save(texture, name);
        if (OnImageSaved != null)
            OnImageSaved(result);
    }

    static void ResetStatics()
    {
        s_Instance = null;
    }
}

public class IOSCamera
{
    static IOSCamera s_Instance;

    public static IOSCamera Instance
    {
        get { return s_Instance ?? (s_Instance = new IOSCamera()); }
    }

    public void SaveTextureToCameraRoll(Texture2D texture)
    {
        GallerySaveResult.Save(texture, "CameraRoll");
    }

    static void ResetStatics()
    {
        s_Instance = null;
    }
}
