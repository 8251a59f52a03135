/*
 * Starts the assigned clip as looping background music when the object starts.
 */
using UnityEngine;

public class BGMPlayer : MonoBehaviour
{
    [Header("背景音樂")]
    public AudioClip BGMClip;

    private void Start()
    {
        AudioManager.Instance.PlayBGM(BGMClip);
    }
}
