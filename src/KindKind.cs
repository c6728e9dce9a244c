/// <summary>
/// Top-level categories of game objects: monster, spell, building or artifact.
/// </summary>
public enum KindKind {
	Monster,
	Spell,
	Building,
	Artifact,
}
