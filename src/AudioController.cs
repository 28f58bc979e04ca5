/*
 * Plays music on the AudioSource of this object and sound effects on a pool of AudioSources, one
 * per child, in child order. Every effect call goes through Play, which picks the first idle
 * source. Start must have filled the pool before any clip is played.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    #region singleton
    static AudioController instance;
    public static AudioController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AudioController>();

            return instance;
        }
    }
    #endregion

    [Header("AudioClips")]
    [SerializeField]
    AudioClip gameMusic;
    [SerializeField]
    AudioClip menuMusic;
    [SerializeField]
    AudioClip gotOrderClip;
    [SerializeField]
    AudioClip confirmOrderClip;
    [SerializeField]
    AudioClip buyCar;
    [SerializeField]
    AudioClip noMoney;

    AudioSource[] sources;
    AudioSource music;


    void Start()
    {
        music=GetComponent<AudioSource>();

        // add all children audio sources to array
        sources = new AudioSource[transform.childCount];
        for(int i=0;i<sources.Length;i++)
        {
            // Each child is expected to carry an AudioSource.
            sources[i]=transform.GetChild(i).GetComponent<AudioSource>();
        }
    }

    // Music & Sounds
    public void PlayBuyCar()
    {
        Play(buyCar);
    }

    public void PlayNotEnougthMoney()
    {
        Play(noMoney);
    }

    public void PlayGotOrder()
    {
        Play(gotOrderClip);
    }

    public void PlayConfirmOrder()
    {
        Play(confirmOrderClip);
    }

    public void PlayMenuMusic()
    {
        music.clip=menuMusic;
        music.Play();
    }

    public void PlayGameMusic()
    {
        music.clip=gameMusic;
        music.Play();
    }

    /// <summary>
    /// Returns the index of the source that received the clip. For example, with three children
    /// where the first is playing and the second is idle, the clip goes to index 1.
    /// </summary>
    public int Play(AudioClip clip, bool loop = false, float volume = 1)
    {
        AudioSource source=null;
        int i = 0;
        for (i = 0; i<sources.Length;i++)
        {
            if (!sources[i].isPlaying)
            { 
                source = sources[i];
                break;
            }
        }
        
        // если не выбран свободный клип
        if (source == null)
        {
            // When every source is busy, the last one is taken over, which cuts off whatever it
            // was playing.
            i = sources.Length - 1;
            source = sources[i];
        }

        // теперь его занимает новый клип
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        return i;
    }
}
