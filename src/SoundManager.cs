/*
 * Central audio player reached through one static Instance. Awake turns the inspector arrays of
 * background and effect clips into lookup tables keyed by their enum. Background music plays
 * through one shared AudioSource. Each effect gets a temporary GameObject that plays the clip once
 * and is destroyed after the clip's length. Global settings flags gate both kinds of playback, and
 * lastBgSound remembers a track so PlayLastBgSound can return to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public enum BGSound
    {
        none,
        main,
        victory,

        //gameScene
        bgm1,
        bgm2,
        bgm3,
        bgm4,
    }

    public enum OtherSound
    {
        none,
        btnOver,
        click,
        flipPage,
        boxDrop,
        getCoin,
        cardFly,
        cardFlip,
        equipProps,
        UpgradeProps,
        ComposeProps,
        ComposePropsSuccess,
        Dici,
        SpeedUp,
        Recover,
        MissileLaunch,
        MissileHit,
        Wudi,
        BananaHit,
        RefitPageSound,
        CarBoom,
        EquipSound,
        EatResources,
        Die,
        GameEnd
    }


    [System.Serializable]
    public class BGSoundClip
    {
        public string name;
        public SoundManager.BGSound type;
        public AudioClip clip;
    }
    public BGSoundClip[] soundClips;
    Dictionary<BGSound, BGSoundClip> bgSoundDic;

    [System.Serializable]
    public class OtherSoundClip
    {
        public string name;
        public SoundManager.OtherSound type;
        public AudioClip clip;
    }
    public OtherSoundClip[] otherSoundClips;
    Dictionary<OtherSound,OtherSoundClip> otherSoundDic;

    public AudioSource bgAS;

    BGSound lastBgSound;

    public static SoundManager Instance;
    void Awake()
    {
        // Any later copy destroys its GameObject and returns before building the tables, so only
        // the first instance's arrays are used.
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(this.gameObject);
            return;
        }

        bgSoundDic = new Dictionary<BGSound, BGSoundClip>();
        for (int i = 0; i < soundClips.Length; i++)
        {
            // If two entries share a type, the later one in the array overwrites the earlier one.
            bgSoundDic[soundClips[i].type] = soundClips[i];
        }

        otherSoundDic = new Dictionary<OtherSound, OtherSoundClip>();
        for (int i = 0; i < otherSoundClips.Length; i++)
        {
            otherSoundDic[otherSoundClips[i].type] = otherSoundClips[i];
        }
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1.0f)
    {
        var go = new GameObject("One shot audio");
        //改变位置
        go.transform.position = position;

        var source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.spatialBlend = 1;
        //设置打开场景直接播放
        source.playOnAwake = true;

        // The final value of 0 makes playback fully 2D, so the position passed in does not change
        // how loud the clip is.
        source.spatialBlend = 0;
        source.Play();
        // Destroying after clip.length removes the temporary object once the clip has played
        // through.
        GameObject.Destroy(go, clip.length);
        return source;
    }

    public void PlayBGSound()
    {
    }

    public void ResetBGSound()
    {
        lastBgSound = BGSound.none;
        bgAS.Stop();
    }
    
    public void PlayBGSound(BGSound type, bool loop = true)
    {
        if (!Singleton<GlobaldataManager>.Instance.isPlayBGM)
            return;

        // This is only set while empty, so it keeps the first track played since the last reset:
        // playing bgm1 and then victory leaves bgm1, which PlayLastBgSound brings back.
        if (lastBgSound == BGSound.none)
            lastBgSound = type;
        bgAS.Stop();
        bgAS.loop = loop;                  //循环播放
        bgAS.clip = GetBGSoundClip(type);  //设置需要播放的声音
        bgAS.Play();                       //播放声音
    }

    public void StopBGSound()
    {
        bgAS.Pause();                       //暂停声音
    }

    public void ReplayBgSound()
    {
        bgAS.Play();
    }

    public void PlayLastBgSound()
    {
        if (lastBgSound != BGSound.none)
            PlayBGSound(lastBgSound);
    }

    public void PlayOtherSound(OtherSound type, float volume = 1)
    {
        // The sound setting is checked only in this overload; calling the overload that takes a
        // point plays whatever the setting is.
        if (!Singleton<GlobaldataManager>.Instance.isPlaySound)
            return;

        PlayOtherSound(type, Vector3.zero, volume);
    }

    public void PlayOtherSound(OtherSound type, Vector3 point, float volume = 1)
    {
        AudioClip clip = null;
        // Clips in audioDic, keyed by the enum's integer value, take precedence over the
        // inspector-configured ones.
        if (audioDic.ContainsKey((int)type))
        {
            clip = audioDic[(int)type];
        }else
        {
            clip = GetOtherSoundClip(type);
        }
        

        // A missing clip is logged and nothing plays.
        if (clip != null)
            PlayClipAtPoint(clip, point, volume);
        else
            Debug.Log("找不到资源id为 " + (int)type + " PlayOtherSound声音配置");
    }

    Dictionary<int, AudioClip> audioDic = new Dictionary<int, AudioClip>();

    public AudioClip GetBGSoundClip(BGSound type)
    {
        if (bgSoundDic.ContainsKey(type))
        {
            return bgSoundDic[type].clip;
        }
        else
        {
            Debug.Log("不存在背景声音源 " + type);
            return null;
        }
    }

    public AudioClip GetOtherSoundClip(OtherSound type)
    {
        if (otherSoundDic.ContainsKey(type))
        {
            return otherSoundDic[type].clip;
        }
        else
        {
            Debug.Log("不存在该种声音源 " + type);
            return null;
        }
    }

}
