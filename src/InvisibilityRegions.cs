/*
 * Tracks timed circular areas in which positions count as hidden. Each region starts delay seconds
 * after it is added and lasts duration seconds. IsVisible first drops regions that have ended,
 * then returns false if the position lies inside any region that has started.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvisibilityRegions
{
    class Region
    {
        public Vector3 center;
        public float radius;
        public float start;
        public float end;
    }

    readonly List<Region> regions = new List<Region>();

    public void AddInvisibleRegion(Vector3 center, float radius, float duration, float delay)
    {
        float start = Time.time + delay;
        regions.Add(new Region { center = center, radius = radius, start = start, end = start + duration });
    }

    public bool IsVisible(Vector3 position)
    {
        float now = Time.time;
        regions.RemoveAll(r => r.end < now);
        foreach (var region in regions)
            if (now >= region.start && Vector2.Distance(region.center, position) <= region.radius)
                return false;
        return true;
    }
}
