/*
 * An artifact item popup whose setArtifact only forwards to SetArtifact, and which carries an
 * onRepairSuccess callback.
 */
using System;

public class RepairPopup : ArtifactItemPopup
{
    internal Action onRepairSuccess;

    public void setArtifact(Artifact item)
    {
        SetArtifact(item);
    }
}
