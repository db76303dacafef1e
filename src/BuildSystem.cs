/*
 * Keeps the list of raft pieces and the rectangle their X and Z positions span, recomputing it
 * from scratch whenever a piece is removed. It also tints objects and can restore their first
 * colours. Init gathers every Buildable in the scene, so the raft must exist before it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The raft: its pieces and its extent, which ItemSystem spawns debris around.
/// </summary>
public class BuildSystem : ISystem
{
    public static BuildSystem Singleton;

    public List<Buildable> build = new List<Buildable>();
    public float minX;
    public float maxX;
    public float minZ;
    public float maxZ;

    Dictionary<GameObject, Color[]> savedColors = new Dictionary<GameObject, Color[]>();

    public override void Init()
    {
        Singleton = this;
        IsLoaded = true;
        build.Clear();
        build.AddRange(FindObjectsOfType<Buildable>());
        updateExtent();
    }

    void updateExtent()
    {
        // Destroyed pieces compare equal to null in Unity, so they are dropped before measuring.
        build.RemoveAll(b => b == null);
        // The bounds start inverted so that the first piece sets all four, and an empty raft ends
        // at 0. Bounds come from piece origins, not tile edges: the 3 × 3 scene raft gives -1.5 to
        // 1.5.
        minX = minZ = float.MaxValue;
        maxX = maxZ = float.MinValue;
        foreach (Buildable b in build)
        {
            Vector3 p = b.transform.position;
            minX = Math.Min(minX, p.x);
            maxX = Math.Max(maxX, p.x);
            minZ = Math.Min(minZ, p.z);
            maxZ = Math.Max(maxZ, p.z);
        }
        if (build.Count == 0)
        {
            minX = maxX = minZ = maxZ = 0f;
        }
    }

    public int countBuildablesForType(BuildableType t)
    {
        return build.FindAll(b => b != null && b.type == t).Count;
    }

    public void onBuildableDestroyed(Buildable b)
    {
        removeBuildable(b);
    }

    public void removeBuildable(Buildable b)
    {
        build.Remove(b);
        updateExtent();
    }

    /// <summary>
    /// Tints go's renderers, saving their colours the first time.
    /// </summary>
    public void setObjectColor(GameObject go, Color c)
    {
        Component[] renderers = go.GetComponents(typeof(Renderer));
        if (!savedColors.ContainsKey(go))
        {
            // Colours are saved only on the first tint, so repeated tints keep the colours from
            // before any of them.
            savedColors[go] = Array.ConvertAll(renderers, r => ((Renderer)r).material.color);
        }
        foreach (Renderer r in renderers)
        {
            r.material.color = c;
        }
    }

    public void restoreObjectColor(GameObject go)
    {
        Color[] colors;
        if (!savedColors.TryGetValue(go, out colors))
        {
            return;
        }
        // The entry is removed even when go was destroyed, so dead objects don't stay in the
        // dictionary.
        savedColors.Remove(go);
        if (go == null)
        {
            return;
        }
        Component[] renderers = go.GetComponents(typeof(Renderer));
        // Colours pair with renderers by index and stop at the shorter of the two lists.
        for (int i = 0; i < renderers.Length && i < colors.Length; i++)
        {
            ((Renderer)renderers[i]).material.color = colors[i];
        }
    }
}
