/// <summary>
/// Values shared by the scenes.
/// </summary>
public static class Commondata
{
    /// <summary>
    /// The loading scene shows its interstitial while this is true, then clears it.
    /// </summary>
    public static bool is_loadingads_show = true;

    /// <summary>
    /// The game's interface is NGUI, so the pointer is never over a uGUI element.
    /// </summary>
    public static bool IsMouseOveUGUI = false;

    /// <summary>
    /// One row a dance track, in the order of DanceSoundManager._BgMusic: [tag, 0] is its display name.
    /// </summary>
    public static string[,] music_list =
    {
        { "Happy Dance" },
        { "Sweet Candy" },
        { "Star Party" },
    };
}
