/*
 * A clickable switch passes each click to every graph in its list, along with its node and
 * direction, and it orients its sign from a horizontal and a vertical direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Switch : MonoBehaviour
{	
	internal List<PlayerGraph> graphs;
	internal Node node;
	
	public GraphDirection direction;
	
	internal Transform Arrow;
	
	void Awake()
	{
		// Assumes a SignGroup child holding an Arrow child; if SignGroup is missing, the second
		// lookup throws.
		Arrow = transform.FindChild ("SignGroup").FindChild ("Arrow");
	}
	
	public void OnMouseDown()
	{
		foreach (PlayerGraph graph in graphs)
			graph.RotateSwitch (node, direction);
	}
	
	public void RotateArrow(GraphDirection HorizontalDirection, SwitchDirection VerticalDirection)
	{
		Arrow.localEulerAngles = new Vector3 (0, 0, 0);
		
		if (HorizontalDirection == GraphDirection.Left)
		{
			// Negative x scale mirrors the whole switch sign for the left direction.
			transform.localScale = new Vector3 (-1, 1, 1);
			
		}
		else
			transform.localScale = new Vector3 (1, 1, 1);
		
		// Down tilts the arrow by -25 degrees about y; any other value gives +25.
		if (VerticalDirection == SwitchDirection.Down)
			Arrow.localEulerAngles = new Vector3 (0, -25, 0);
		else
			Arrow.localEulerAngles = new Vector3 (0, 25, 0);
	}
}
