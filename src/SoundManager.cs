using UnityEngine;

/// <summary>
/// Plays the game's sounds, one AudioSource each; the drone plays from the start until StopDrone.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource drone;
    public AudioSource bubbleStretching;
    public AudioSource bubblePopping;
    public AudioSource bubbleMeeting;
    public AudioSource bigBubblePopping;

    // The one in play, set in its Awake.
    private static SoundManager soundManager;

    public static SoundManager GetSoundManager()
    {
        return soundManager;
    }

    void Awake()
    {
        soundManager = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        drone.Play();
    }

    public void StopDrone()
    {
        drone.Stop();
    }

    public void PlayBubbleStretching()
    {
        bubbleStretching.Play();
    }

    public void StopBubbleStretching()
    {
        bubbleStretching.Stop();
    }

    public void PlayBubblePopping()
    {
        bubblePopping.Play();
    }

    public void PlayBubbleMeeting()
    {
        bubbleMeeting.Play();
    }

    public void PlayBigBubblePopping()
    {
        bigBubblePopping.Play();
    }
}
