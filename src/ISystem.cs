using UnityEngine;

/// <summary>
/// A game system that CoreGameplay initialises in order and UIGamePlayMain hands the use button
/// and the rotate key to.
/// </summary>
public abstract class ISystem : MonoBehaviour
{
    public static bool IsLoaded;

    public abstract void Init();

    public virtual void OnUseBegin()
    {
    }

    public virtual void OnUseHeld(float holdTime)
    {
    }

    public virtual void OnUseEnd(float holdTime)
    {
    }

    public virtual void OnRotateHeld(float holdTime)
    {
    }

    public virtual void OnRotateEnd(float holdTime)
    {
    }
}
