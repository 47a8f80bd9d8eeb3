using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes that remember the scene left, so the pet can be placed by it and AR can go back.
/// </summary>
public class SceneChangerBehaviourScript : MonoBehaviour
{
    public static string Last_Scene_Name = string.Empty;

    public static void GotoScene(string name, bool rememberLast)
    {
        if (rememberLast)
        {
            Last_Scene_Name = SceneManager.GetActiveScene().name;
        }
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// Back from the AR scene to the scene it was opened from, or the living room.
    /// </summary>
    public void ARBackMethod()
    {
        GotoScene(string.IsNullOrEmpty(Last_Scene_Name) ? "LivingRoom_Scene" : Last_Scene_Name, false);
    }
}
