/// <summary>
/// A dropped artifact only the local player can take, once: it joins the session player, a popup
/// shows and the object is destroyed.
/// </summary>
public class ArtifactObject : AbstractDroppedResource
{
	Artifact artifact;

	public void ManualStart(Artifact artifact, GraphPosition position)
	{
		this.artifact = artifact;
		graphPosition = position;
	}

	public override void Collect(PlayerClass player)
	{
		if (collected || player != The.Players.Local)
			return;
		collected = true;
		Session.sessionPlayer.CollectArtifact(artifact);
		GuiBase.ShowCollectArtifactPopup(transform, artifact);
		Destroy(gameObject);
	}
}
