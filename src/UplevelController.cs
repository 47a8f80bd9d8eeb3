/// <summary>
/// Set when the pet reaches a new level; the level-up map (LevelUp_UIController) reads it to tween
/// the pet from the previous level to the new one.
/// </summary>
public static class UplevelController
{
    public static bool NewLevelUp = false;
}
