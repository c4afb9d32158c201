/// <summary>
/// Names each screen or mode the game can switch between.
/// </summary>
public enum GameState
{
    Menu,
    Help,
    Pause,
    Play,
    Close,
    LevelSelect,
    About,
    Edit
}
