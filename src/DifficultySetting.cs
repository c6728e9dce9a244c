/// <summary>
/// Keys for settings that vary with difficulty, such as wave delays and starting resources.
/// </summary>
public enum DifficultySetting
{
FirstWaveDelay,
DelayBetweenWaves,
InitialResources,
HeroDefaultSpellDelay
};
