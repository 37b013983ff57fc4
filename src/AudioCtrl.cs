/*
 * Plays the game's music and sound effects from one component reached through a static reference
 * that is set in Awake. Effects play on temporary copies of a template source, so several can
 * overlap while the music and click sounds each keep their own source.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{
    private static AudioCtrl instance;
    public AudioClip bgm;
    public AudioClip click;
    public AudioClip merge;
    public AudioClip reward;
    public AudioClip win;

    public AudioSource bgmAS;
    public AudioSource effectsAS;
    public AudioSource onClickAS;


    /// <summary>
    /// Returns null until some AudioCtrl has run Awake; a later Awake overwrites the reference.
    /// </summary>
    public static AudioCtrl GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Passing the component makes Unity keep its whole GameObject across scene loads.
        DontDestroyOnLoad(this);
    }


    public void PlayBGMAudio()
    {
        // Skipping when the music is already playing keeps repeated calls from restarting it.
        if (!bgmAS.isPlaying)
        {
            bgmAS.clip = bgm;
            bgmAS.Play();
        }

    }

    public void PlayClickAudio()
    {
        // This is one shared source, so a click during a playing click restarts the sound instead
        // of overlapping it.
        onClickAS.Play();
    }

    public void PlayMergeAudio()
    {
        // Each clone is parented here and destroyed once the clip's length in seconds has passed,
        // so a 1.5 s clip frees its copy 1.5 s later.
        var asource =  Instantiate<AudioSource>(effectsAS, this.transform);
        asource.clip = merge;
        asource.Play();
        Destroy(asource.gameObject, asource.clip.length);
    }

    public void PlayRewardAudio()
    {
        var asource = Instantiate<AudioSource>(effectsAS, this.transform);
        asource.clip = reward;
        asource.Play();
        Destroy(asource.gameObject, asource.clip.length);
    }

    public void PlayWinAudio()
    {
        var asource = Instantiate<AudioSource>(effectsAS, this.transform);
        asource.clip = win;
        asource.Play();
        Destroy(asource.gameObject, asource.clip.length);
    }


    public void CheckBGM() 
    {
    }

}
