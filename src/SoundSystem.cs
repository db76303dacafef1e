/*
 * Plays one fixed clip per game event through a single shared AudioSource, reached through the
 * Singleton set in Awake. PlayOneShot lets clips overlap instead of cutting each other off.
 */
using UnityEngine;

public class SoundSystem : MonoBehaviour
{
    public static SoundSystem Singleton;

    /// <summary>
    /// Every clip plays through this one source, so its volume and position apply to all of them.
    /// </summary>
    public AudioSource source;
    public AudioClip ropeClip;
    public AudioClip changeItemClip;
    public AudioClip hammerHitClip;
    public AudioClip woodDestructionClip;
    public AudioClip throwClip;
    public AudioClip torchSwitchClip;

    void Awake()
    {
        Singleton = this;
    }

    public void OnRopeSound()
    {
        source.PlayOneShot(ropeClip);
    }

    public void OnChangedActiveItem()
    {
        source.PlayOneShot(changeItemClip);
    }

    public void OnHammerHit()
    {
        source.PlayOneShot(hammerHitClip);
    }

    public void OnWoodDestruction()
    {
        source.PlayOneShot(woodDestructionClip);
    }

    public void OnThrowGeneric()
    {
        source.PlayOneShot(throwClip);
    }

    public void OnTorchSwitch()
    {
        source.PlayOneShot(torchSwitchClip);
    }
}
