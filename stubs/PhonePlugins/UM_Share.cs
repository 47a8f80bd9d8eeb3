// Stand-in for the phone sharing and popup plug-ins: sharing logs what is shared; a popup logs its text.
using UnityEngine;

public class UM_ImageSaveResult
{
    public string imagePath { get; private set; }
    public bool IsSucceeded { get; private set; }

    public UM_ImageSaveResult(string path, bool succeeded)
    {
        imagePath = path;
        IsSucceeded = succeeded;
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Debug.Log("Share: " + caption + ": " + message + " [image " + texture.width + "x" + texture.height + "]");
    }
}

// Nothing is pressed by itself: a button's action is never run.
public class MNPopup
{
    public static MNPopup LastShown;
    public string title;
    public string message;

    public MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void AddAction(string title, Action callback)
    {
    }

    public void Show()
    {
        LastShown = this;
        Debug.Log("Popup: " + title + ": " + message);
    }

    static void ResetStatics()
    {
        LastShown = null;
    }
}
