/*
 * Loads the audio clips named in a JSON text asset from one asset bundle and plays them through
 * three sources: one-shot effects, background music, and a looping effect track. Init has to
 * finish before any Play call, because it creates the two clip dictionaries, and each clip goes
 * into one of them by its name prefix. Volumes come from DataManager settings, and effect volumes
 * are also scaled by a balance factor. The on/off toggles set volume to zero or restore it, and
 * the instance set in Awake survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class SoundManager : BaseLoader 
{
    /// <summary>
    /// Set in Awake, so it stays null until this component has woken.
    /// </summary>
    static SoundManager _Instance;
    public static SoundManager Instance { get { return _Instance; } }

    public TextAsset _soundData;

    /// <summary>
    /// Multiplies the stored effect volume; with SFXVolume 0.8 and balance 1.0 the effect sources
    /// get 0.8.
    /// </summary>
    private float _sfxVolumeBalance = 1.0f;

    public AudioSource _SFX_Source, _BGM_Source, _BGMSFX_Source;
    public Dictionary<string, AudioClip> _BGM_Sound, _SFX_Sound;

    public bool _SFXState = false;
    public bool _BGMState = false;

    public bool _isPlayingDuckDown = false;

    void Awake ()
    {
        _Instance = this;
        DontDestroyOnLoad(gameObject);
    }

	public IEnumerator Init()
    {
        yield return StartCoroutine(Initialize());

        // Both dictionaries are rebuilt here, so calling Init again drops every clip loaded
        // before.
        _BGM_Sound = new Dictionary<string, AudioClip>();
        _SFX_Sound = new Dictionary<string, AudioClip>();

        JSONNode soundClipData = JSON.Parse(_soundData.text);

        string assetBundleName = (string)soundClipData["BundleAssetName"];

        JSONNode datas = soundClipData["Data"];
        for (int i = 0; i < datas.Count; i++)
        {
            // Clips load one at a time, and the bundle is unloaded only after the last one is in.
            yield return StartCoroutine(SoundLoad(assetBundleName, (string)datas[i]));
        }
        
        AssetBundleManager.UnloadAssetBundle(assetBundleName);
        yield return null;
    }

    void Start()
    {
        _BGM_Source.volume = DataManager.Instance.BGMVolume;
        _BGMSFX_Source.volume = DataManager.Instance.SFXVolume * _sfxVolumeBalance;
        _SFX_Source.volume = DataManager.Instance.SFXVolume * _sfxVolumeBalance;
    }

    public void IncreasePitchBGM()
    {
        // Adds to the current pitch with no cap: ten calls from 1.0 reach 1.2.
        _BGM_Source.pitch += 0.02f;
    }

    public void SetVolSFXSound(bool enable)
    {
        _SFXState = enable;
        // False sets both effect sources to zero, while true takes the saved volume again scaled
        // by the balance.
        if(enable == true)
        {
            _SFX_Source.volume = DataManager.Instance.SFXVolume * _sfxVolumeBalance;
            _BGMSFX_Source.volume = DataManager.Instance.SFXVolume * _sfxVolumeBalance;
        }
        else if(enable == false)
        {
            _SFX_Source.volume = 0;
            _BGMSFX_Source.volume = 0;
        }
    }

    /// <summary>
    /// Sets both effect sources directly, without the DataManager value or the balance factor.
    /// </summary>
    public void SetVolSFXSound(int value)
    {
        _SFX_Source.volume = value;
        _BGMSFX_Source.volume = value;
    }

    public float GetVolBGMSound()
    {
        return _BGM_Source.volume;
    }
    public void SetVolBGMSound(float value)
    {
        _BGM_Source.volume = value;
    }

    public void SetVolBGMSound(bool enable)
    {
        _BGMState = enable;
        if(enable == true)
        {
            _BGM_Source.volume = DataManager.Instance.BGMVolume;
        }
        else if(enable == false)
        {
            _BGM_Source.volume = 0;
        }
    }

    public void PlaySFXSound(string id)
    {
        // The indexer throws KeyNotFoundException for an id that Init did not load.
        _SFX_Source.PlayOneShot(_SFX_Sound[id]);
    }

    public void PlayBGMSound(string id)
    {
        _BGM_Source.loop = true;
        _BGM_Source.clip = _BGM_Sound[id];
        _BGM_Source.Play();
    }
    public void PlayBGMSoundOnce(string id)
    {
        _BGM_Source.loop = false;
        _BGM_Source.clip = _BGM_Sound[id];
        _BGM_Source.Play();
    }

    public void PlayBGMSFXSound(string id)
    {
        _BGMSFX_Source.loop = true;
        // Takes its clip from the effect dictionary but loops it on the separate music-effect
        // source.
        _BGMSFX_Source.clip = _SFX_Sound[id];
        _BGMSFX_Source.Play();
    }

    public void StopBGMSFXSound()
    {
        _BGMSFX_Source.Stop();
    }

    public void PlayGuardSound()
    {
    }

    public void StopGuardSound()
    {
    }

    public IEnumerator SoundLoad(string assetBundleName, string assetName)
    {
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(AudioClip));
        // A null request returns without adding a clip, so a later play of that name fails its
        // lookup.
        if(request == null)
            yield break;
        yield return StartCoroutine(request);
        AudioClip loadClip = request.GetAsset<AudioClip>();

        // Split on '_' keeps the first piece, so "SFX_Hit" gives "SFX" and is stored as an effect,
        // while any other prefix, or a name with no underscore, is stored as music. Dictionary.Add
        // throws on a repeated name.
        if(assetName.Split('_')[0] == "SFX")
            _SFX_Sound.Add(assetName, loadClip);
        else
            _BGM_Sound.Add(assetName, loadClip);
    }

}
