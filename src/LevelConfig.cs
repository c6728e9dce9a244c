/// <summary>
/// Settings for one level: name, scene, scenario, two indices, music and default difficulty, the
/// last two starting at None.
/// </summary>
public class LevelConfig
{
    public string Name;
    public string Scene;
    public string Scenario;
    public int Index;
    public int EndlessIndex;
    public MusicTrackKind Music = MusicTrackKind.None;
    public DifficultyLevel DefaultDifficulty = DifficultyLevel.None;
}
