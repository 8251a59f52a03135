/*
 * Plays the assigned clip as a one-shot through the shared AudioManager.
 */
using UnityEngine;

public class SFXPlayer : MonoBehaviour
{
    [Header("觸發音效")]
    public AudioClip SFXClip;

    public void PlaySFX()
    {
        AudioManager.Instance.PlaySFX(SFXClip);
    }
}
