/*
 * Persistent audio service that plays a looping fight track on its own AudioSource, and named
 * effects on pooled AudioSources. Instance and Awake keep one component alive across scenes in the
 * same way as the other managers, and Awake fills the name-to-clip table from inspector fields
 * through init. Every play call first checks the PlayerPrefs "sound" key, where a stored 1 means
 * muted and a missing key means on. ChangeSoundOpen flips that key and reports the new state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance = null;
    private static bool _applicationIsQuit = false;
    private static GameObject _container;
    private static object syncRoot = new object();

    public static SoundManager Instance
    {
        get
        {
            if (instance == null && !_applicationIsQuit)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        SoundManager[] ts = FindObjectsOfType<SoundManager>();

                        if (ts != null)
                        {
                            for (int i = 0; i < ts.Length; i++)
                            {
                                Destroy(ts[i].gameObject);
                            }
                        }
                    }
                }

                _container = new GameObject(typeof(SoundManager).Name);

                DontDestroyOnLoad(_container);

                instance = _container.AddComponent<SoundManager>();
            }

            return instance;
        }
    }

 
    #region SoundClip 

    /// <summary>
    /// A separate child source, so the background track never shares a source with pooled effects.
    /// </summary>
    private AudioSource fightBGMAudio;
    /// <summary>
    /// Created lazily by GetAudioSource and grown whenever every existing source is busy.
    /// </summary>
    private List<AudioSource> audioSourceList;

    public AudioClip fightBgm;
	public AudioClip fishProduce;
    public AudioClip doubleKill;
    public AudioClip tripleKill;
    public AudioClip quadraKill;
    public AudioClip pentaKill;
    public AudioClip godLike;
    public AudioClip legendary;
    public AudioClip timeOver;
    public AudioClip eatSmallFish;
    public AudioClip eatEnemy;
    public AudioClip showCoinsPanel;
    public AudioClip getCoins;
    public AudioClip win;

    /// <summary>
    /// Keys are the field names; an unassigned clip is stored as null and skipped by PlaySound.
    /// </summary>
    private Dictionary<string, AudioClip> audioClipDict;

    #endregion

    private void Awake()
    {
        SoundManager thisGameObject = this.gameObject.GetComponent<SoundManager>();
        if (thisGameObject == null)
        {
            thisGameObject = this.gameObject.AddComponent<SoundManager>();
        }

        if (instance == null)
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
            instance = thisGameObject;
        }

        if (instance != thisGameObject)
        {
            MonoBehaviour[] allMono = this.gameObject.GetComponents<MonoBehaviour>();
            if (allMono.Length > 1)
            {
                Destroy(thisGameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        // init runs even on a duplicate just scheduled for destruction, because Destroy is
        // deferred.
        init();
    }

    private void OnDestroy()
    {
        // Any SoundManager being destroyed, including a removed duplicate, sets this shared flag,
        // after which Instance no longer builds a new manager.
        _applicationIsQuit = true;
    }

    void init()
    {
        //存放 FightBGM 背景音乐
        GameObject fightBGMAudioGameObject = new GameObject("FightBGM");
        // Parenting to the manager keeps the source alive across scenes with it; false keeps the
        // local transform values.
        fightBGMAudioGameObject.transform.SetParent(transform, false);
        fightBGMAudio = fightBGMAudioGameObject.AddComponent<AudioSource>();

        audioClipDict = new Dictionary<string, AudioClip>();
        // Dictionary.Add throws on a repeated key, so each name here must be unique.
        audioClipDict.Add("fishProduce", fishProduce);
        audioClipDict.Add("doubleKill", doubleKill);
        audioClipDict.Add("tripleKill", tripleKill);
        audioClipDict.Add("quadraKill", quadraKill);
        audioClipDict.Add("pentaKill", pentaKill);
        audioClipDict.Add("godLike", godLike);
        audioClipDict.Add("legendary", legendary);
        audioClipDict.Add("timeOver", timeOver);
        audioClipDict.Add("eatSmallFish", eatSmallFish);
        audioClipDict.Add("eatEnemy", eatEnemy);
        audioClipDict.Add("showCoinsPanel", showCoinsPanel);
        audioClipDict.Add("getCoins", getCoins);
        audioClipDict.Add("win", win);   
    }

    public void PlayFightBgm()
    {
        // The switch is read only when starting. A track already playing is not stopped here. A
        // manager made by Instance has no clips.
        if (!SoundIsOpen() || fightBgm == null)
        {
            return;
        }

        fightBGMAudio.clip = fightBgm;
        // Loads the clip's sample data before playback, in case the clip is not preloaded.
        fightBGMAudio.clip.LoadAudioData();
        fightBGMAudio.loop = true;
        fightBGMAudio.Play();
    }

    public void StopFightBgm()
    {
        // No switch check here, so the track can still be stopped after sound has been turned off.
        fightBGMAudio.Stop();
    }

    public void PlaySound(string clipName, bool isLoop = false)
    {
        if (!SoundIsOpen())
        {
            return;
        }

        // Unknown names are only logged; the lookup is case-sensitive, so names must match the
        // keys in init exactly.
        if (audioClipDict.ContainsKey(clipName))
        {
            // A manager made by Instance has no clips to play.
            if (audioClipDict[clipName] == null)
                return;
            // A looping effect keeps its source playing until it is stopped, so GetAudioSource
            // will not hand that source out again and the pool grows instead.
            AudioSource tmpAudioSource = GetAudioSource();
            tmpAudioSource.clip = audioClipDict[clipName];
            tmpAudioSource.clip.LoadAudioData();
            tmpAudioSource.loop = isLoop;
            tmpAudioSource.Play();
        }
        else
        {
            Debug.Log("SoundManager.PlaySound clipName: " + clipName + " is not Contains");
        }      
    }

    public bool SoundIsOpen()
    {
        bool tmpIsOpen = true;
        // Example: no key or a stored 0 gives true (sound on); a stored 1 gives false.
        if(PlayerPrefs.HasKey("sound") && PlayerPrefs.GetInt("sound") == 1)
        {
            tmpIsOpen = false;
        }
        return tmpIsOpen;
    }

    /// <summary>
    /// 更改音效开关
    /// </summary>
    /// <returns></returns>
    public bool ChangeSoundOpen()
    {
        // Toggle: a stored 1 becomes 0 and any other value becomes 1. With no key, sound counts as
        // on, so the first call writes 1 and turns sound off.
        if(PlayerPrefs.HasKey("sound"))
        {
            if (PlayerPrefs.GetInt("sound") == 1)
            {
                PlayerPrefs.SetInt("sound", 0);         
            }
            else
            {
                PlayerPrefs.SetInt("sound", 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        // Re-read from PlayerPrefs, so the result is true when sound is now on.
        bool tmpIsOpen = SoundIsOpen();
        return tmpIsOpen;

    }

    AudioSource GetAudioSource()
    {
        if(audioSourceList == null)
        {
            audioSourceList = new List<AudioSource>();
        }

        AudioSource tmpAudioSource = null;
        // The loop never breaks, so the last idle source in the list is the one reused.
        for (int i = 0; i < audioSourceList.Count; i++)
        {
            AudioSource audioSource = audioSourceList[i];
            if (!audioSource.isPlaying)
            {
                tmpAudioSource = audioSource;
            }
        }

        // When the list is empty or every source is playing, a new child source is created and
        // kept for reuse; sources are never removed.
        if(tmpAudioSource == null)
        {
            GameObject audioSourceGameObject = new GameObject("AudioSource");
            audioSourceGameObject.transform.SetParent(transform, false);
            tmpAudioSource = audioSourceGameObject.AddComponent<AudioSource>();
            audioSourceList.Add(tmpAudioSource);
        }
        return tmpAudioSource;
    }

}
