/// <summary>
/// Difficulty levels from Easy to Insane, with None as the zero default.
/// </summary>
public enum DifficultyLevel
{
    None,
    Easy,
    Normal,                     
    Hard,
    Insane,
};
