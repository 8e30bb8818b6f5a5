using UnityEngine;

/// <summary>
/// One-shot battle effects that are their own component: CreateEffect makes a new child of the
/// parent carrying T. The caller initialises it and runs its ExecEffCO, after which the effect
/// removes itself.
/// </summary>
public static class Effect
{
    public static T CreateEffect<T>(GameObject _parent) where T : Component
    {
        return NGUITools.AddChild<T>(_parent);
    }
}
