/*
 * Dictionary from artifact kind to an lfloat value, adding no members.
 */
using System.Collections.Generic;

public class ArtifactsDropConfig : Dictionary<ArtifactKind, lfloat>
{
}
