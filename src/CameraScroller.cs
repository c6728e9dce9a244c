using UnityEngine;

public class CameraScroller : MonoBehaviour
{
    internal PlayerGraph cameraGraph;

    void Start()
    {
        RebuildGraph();
    }

    public void RebuildGraph()
    {
        var graph = new Graph();
        graph.BuildGraph();
        cameraGraph = new PlayerGraph(NodeKind.Camera);
        cameraGraph.BuildAllGraph(graph);
    }
}
