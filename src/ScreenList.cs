/// <summary>
/// Names three screens as string constants; Move passes the same strings as literals.
/// </summary>
public class ScreenList
{
    public const string LOADING_PANEL = "LoadingPanel";
    public const string GAMEPLAY = "GamePlay";
    public const string HUD_PANEL = "HudPanel";
}
