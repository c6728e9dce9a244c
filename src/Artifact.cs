/*
 * An owned artifact with kind, level and optional expiry; it can be equipped only unexpired and
 * when the session player's race matches its kind's race.
 */
using System;

public class Artifact
{
	public ArtifactKind ArtifactKind;
	public int Level;
	public DateTime? expireDate;
	[NonSerialized]
	public StandartItemSlot CurrentSlot;

	public Artifact()
	{
	}

	public Artifact(ArtifactKind artifactKind, int level, DateTime? expireDate = null)
	{
		ArtifactKind = artifactKind;
		Level = level;
		this.expireDate = expireDate;
	}

	public ArtifactKind GetSlot()
	{
		return ArtifactKind;
	}

	public bool CanBeEquipped()
	{
		return Session.sessionPlayer.Race == ArtifactsSetup.Artifacts[ArtifactKind].Race && (!expireDate.HasValue || expireDate.Value > DateTime.Now);
	}
}
