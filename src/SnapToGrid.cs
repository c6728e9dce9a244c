/*
 * A component with no methods whose public fields hold grid-snapping settings; it is marked to run
 * in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapToGrid : MonoBehaviour {

	public int step = 10;
	public bool roundColliders = false;
	
	public bool roundScale = true;
	public float scaleStep = 0.5f;
	public bool snapChildren = false;
	public int childrenStep = 1;
	
	public bool FlushZ = false;
	public bool GenerateDepth = false;
	public bool DepthPlus = false;
	public bool DepthMinus = false;
}
