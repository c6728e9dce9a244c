/*
 * A UI element that registers for resource updates, refreshes or animates itself, and exposes its
 * GameObject.
 */
using UnityEngine;

public interface IResourcesListener
{
    void RemoveResourceListener();
    void AddResourceListener();
    void UpdateResources();
    void AnimateListener();
    GameObject GetGameObject();
}
