/*
 * Acts as the scene's audio controller, reached through the static instance. It plays the first
 * selected background track either looping or repeating with a gap, runs looped random effects as
 * self-restarting coroutines, and applies mute flags stored through Keys, plus fades for music and
 * other sources. Awake sets both mute flags, then Start schedules ActivateAudio to apply the
 * stored settings. Coroutines are started by name so they can be stopped by name. One-shot effects
 * go to a SoundEffects object.
 */
using Epic.DataCommon.Helpers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsManager : MonoBehaviour
{
    /// <summary>
    /// The last manager to run Awake becomes the instance; an earlier one only triggers an error
    /// log.
    /// </summary>
    public static EffectsManager instance = null;
    /// <summary>
    /// Both flags stay true from Awake until ActivateAudio reads the saved settings.
    /// </summary>
    public static bool muteSound = false;
    public static bool muteMusic = false;

    [System.Serializable]
    public class BackgroundMusic
    {
        public string name;
        public bool isSelected;
        public float delay;
        public AudioClip clip;
        public float volume = 1.0f;
    }

    [System.Serializable]
    public class SoundEffectLooped
    {
        public string name;
        public bool isAutoplay;
        public bool isMusic;
        /// <summary>
        /// Cleared by PauseLoopedSFX; the effect's coroutine keeps running but plays nothing while
        /// this is false.
        /// </summary>
        public bool isPlayAllowed = true;
        /// <summary>
        /// Each repetition waits a random interval between these two bounds.
        /// </summary>
        public float loopTimeMin = 1.0f;
        public float loopTimeMax = 2.0f;
        public float volumeScale = 1.0f;
        public List<AudioClip> clips = new List<AudioClip>();
    }

    public List<BackgroundMusic> backgroundMusicList = new List<BackgroundMusic>();
    public List<SoundEffectLooped> effectsLooped = new List<SoundEffectLooped>();
    public SoundEffects soundManeger;
    public AudioSource backgroundAudioSource;
    /// <summary>
    /// While a fade runs, further fade requests of the same kind are ignored.
    /// </summary>
    private bool isMusicFading = false;
    private bool isSoundFading = false;
    /// <summary>
    /// Snapshot of faded sources with their starting volumes, kept index-aligned by
    /// FadeOutSoundUpdate.
    /// </summary>
    private List<AudioSource> audioSources = null;
    private List<float> audioSourcesVolumes = null;
    /// <summary>
    /// Names are only ever added, so a paused effect resumes in its existing coroutine instead of
    /// getting a second one.
    /// </summary>
    private HashSet<string> runningLoopedSounds = new HashSet<string>();

    protected void Awake()
    {
        if (instance != null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Two EffectsManagers on scene.");
        }
        instance = this;

        if (soundManeger == null)
        {
            // Loads the SoundEffects prefab from Resources and parents it under this object.
            soundManeger = (Instantiate(Resources.Load("SoundEffects", typeof(GameObject))) as GameObject).GetComponent<SoundEffects>();
            soundManeger.transform.parent = transform;
        }

        muteSound = true;
        muteMusic = true;
    }

    private void Start()
    {
        // The break means only the first selected entry is used.
        foreach (var music in backgroundMusicList)
        {
            if (music.isSelected)
            {
                backgroundAudioSource.clip = music.clip;
                backgroundAudioSource.volume = music.volume;
                // Delays of 0.05 or less count as none and give a plain looping track.
                if (music.delay > 0.05f)
                {
                    StartCoroutine("PlayBackgroundWithDelay", music.delay);
                }
                else
                {
                    PlayBackgroundImmediately();
                }

                break;
            }
        }

        foreach (var effectLooped in effectsLooped)
        {
            if (effectLooped.isAutoplay && effectLooped.isPlayAllowed)
            {
                StartCoroutine("PlaySFXLooped", effectLooped);
                runningLoopedSounds.Add(effectLooped.name);
            }
        }

        //Ставим небольшую задержку, чтобы скрипты усиевали запустить назначенные звуки при загрузки View
        Invoke("ActivateAudio", 0.02f);
    }

    /// <summary>
    /// Also stops the by-name gap loop, since otherwise it would restart the clip after the gap.
    /// </summary>
    public void StopBackgroundMusic()
    {
        backgroundAudioSource.Stop();
        StopCoroutine("PlayBackgroundWithDelay");
    }

    private void PlayBackgroundImmediately()
    {
        backgroundAudioSource.loop = true;
        backgroundAudioSource.Play();
    }

    /// <summary>
    /// Polls every 0.2 s with looping off. musicEnd starts delay before now so the first poll plays
    /// at once; while the clip plays, musicEnd follows the last poll, so replay waits delay after
    /// the end is seen. Example: delay 5, end seen at 60, replay at the first poll at or after 65
    /// on the RealNow clock.
    /// </summary>
    private System.Collections.IEnumerator PlayBackgroundWithDelay(float delay)
    {
        backgroundAudioSource.loop = false;
        double musicEnd = Util.RealNow - delay;
        while (true)
        {
            if (!backgroundAudioSource.isPlaying)
            {
                if (Util.RealNow - musicEnd >= delay)
                {
                    backgroundAudioSource.Play();
                }
            }
            else
            {
                musicEnd = Util.RealNow;
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    private void OnApplicationPause(bool paused)
    {
        // On resume, music fades back from zero over half a second.
        if (!paused)
        {
            FadeInMusic(0.5f);
        }
    }

    /// <summary>
    /// A missing key defaults to true, meaning unmuted. The Mute calls also write the values back
    /// to Keys.
    /// </summary>
    private void ActivateAudio()
    {
        muteSound = !Keys.GetBool("sound", true);
        muteMusic = !Keys.GetBool("music", true);
        MuteSound(muteSound);
        MuteMusic(muteMusic);
    }

    /// <summary>
    /// Every entry with this name is allowed to play, and its coroutine starts only if it wasn't
    /// started before.
    /// </summary>
    public void PlayLoopedSFX(string sfxName)
    {
        foreach (var effectLooped in effectsLooped)
        {
            if (sfxName.Equals(effectLooped.name))
            {
                effectLooped.isPlayAllowed = true;
                if (!runningLoopedSounds.Contains(sfxName))
                {
                    StartCoroutine("PlaySFXLooped", effectLooped);
                    runningLoopedSounds.Add(sfxName);
                }
            }
        }
    }

    public void PauseLoopedSFX(string sfxName)
    {
        foreach (var effectLooped in effectsLooped)
        {
            if (sfxName.Equals(effectLooped.name))
            {
                // Only blocks future repetitions; a clip already playing continues.
                effectLooped.isPlayAllowed = false;
            }
        }
    }

    /// <summary>
    /// Each run plays one random clip if allowed, waits a random interval, then starts a fresh copy
    /// by name and ends. The chain ends when the audio component is disabled.
    /// </summary>
    private IEnumerator PlaySFXLooped(SoundEffectLooped soundEffect)
    {
        if (!audio.enabled)
        {
            yield break;
        }

        if (soundEffect.isPlayAllowed)
        {
            audio.PlayOneShot(soundEffect.clips[UnityEngine.Random.Range(0, soundEffect.clips.Count)], soundEffect.volumeScale);
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(soundEffect.loopTimeMin, soundEffect.loopTimeMax));

        StartCoroutine("PlaySFXLooped", soundEffect);
    }


    /// <summary>
    /// Static so it works without an instance; it always saves the setting.
    /// </summary>
    public static void MuteMusic(bool mute)
    {
        if (instance != null)
        {
            instance.backgroundAudioSource.mute = mute;
        }

        muteMusic = mute;
        Keys.SetBool("music", !mute);
    }

    public void FadeOutMusic(float time)
    {
        if (!isMusicFading)
        {
            isMusicFading = true;
            Hashtable param = new Hashtable();
            param["time"] = time;
            param["targetVolume"] = 0f;
            StartCoroutine("FadeMusicUpdate", param);
        }
    }

    /// <summary>
    /// Drops the volume to 0, then fades up to the selected track's volume, or to 1 when none is
    /// selected.
    /// </summary>
    public void FadeInMusic(float time)
    {
        if (!isMusicFading)
        {
            isMusicFading = true;
            if (backgroundAudioSource != null)
            {
                backgroundAudioSource.volume = 0f;
            }
            Hashtable param = new Hashtable();
            float volume = 1.0f;
            foreach (BackgroundMusic music in backgroundMusicList)
            {
                if (music.isSelected)
                {
                    volume = music.volume;
                    break;
                }
            }
            param["time"] = time;
            param["targetVolume"] = volume;
            StartCoroutine("FadeMusicUpdate", param);
        }
    }

    /// <summary>
    /// Interpolates linearly by elapsed fraction. Example: 0 to 0.8 over 0.5 s gives 0.4 at 0.25 s.
    /// The final assignment lands exactly on the target. Without a background source, it only
    /// clears the flag.
    /// </summary>
    private IEnumerator FadeMusicUpdate(Hashtable param)
    {
        if (backgroundAudioSource != null)
        {
            float time = (float)param["time"];
            float targetVolume = (float)param["targetVolume"];
            float volume = backgroundAudioSource.volume;
            float start = Time.time;
            float percent;
            while ((percent = (Time.time - start) / time) < 1f)
            {
                backgroundAudioSource.volume = volume + percent * (targetVolume - volume);
                yield return new WaitForEndOfFrame();
            }
            backgroundAudioSource.volume = targetVolume;
        }

        isMusicFading = false;
    }

    /// <summary>
    /// Mutes every AudioSource present at call time except the background one, which MuteMusic
    /// controls.
    /// </summary>
    public static void MuteSound(bool mute)
    {
        muteSound = mute;
        Keys.SetBool("sound", !mute);

        AudioSource background = (instance != null) ? instance.backgroundAudioSource : null;
        AudioSource[] sources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
        for (int i = 0; i < sources.Length; i++)
        {
            if (sources[i] != background)
            {
                sources[i].mute = mute;
            }
        }
    }

    public void FadeOutSound(float time)
    {
        if (!isSoundFading)
        {
            isSoundFading = true;
            StartCoroutine("FadeOutSoundUpdate", time);
        }
    }

    /// <summary>
    /// Snapshots active sources other than the background with their volumes, scales each down
    /// linearly to zero, then mutes them. Destroyed sources still advance i, keeping volumes
    /// aligned. Volumes are not restored afterwards.
    /// </summary>
    private IEnumerator FadeOutSoundUpdate(float time)
    {
        AudioSource[] sources = NGUITools.FindActive<AudioSource>();
        audioSources = new List<AudioSource>(sources);
        audioSourcesVolumes = new List<float>(sources.Length);
        audioSources.Remove(backgroundAudioSource);
        foreach (AudioSource audioSource in audioSources)
        {
            audioSourcesVolumes.Add(audioSource.volume);
        }

        float startTime = Time.time;
        while (Time.time < startTime + time)
        {
            int i = 0;
            foreach (AudioSource audioSource in audioSources)
            {
                if (audioSource != null)
                {
                    audioSource.volume = audioSourcesVolumes[i] * (1f - (Time.time - startTime) / time);
                }
                i++;
            }
            yield return new WaitForEndOfFrame();
        }
        foreach (AudioSource audioSource in audioSources)
        {
            if (audioSource != null)
            {
                audioSource.mute = true;
            }
        }
        isSoundFading = false;
        audioSources.Clear();
        audioSourcesVolumes.Clear();
    }

    public void PlaySFX(string sfxName)
    {
        if (soundManeger == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No soundManeger in effectsManager.");
            return;
        }
        soundManeger.PlaySFX(sfxName);
    }

    public void PlaySFX(string sfxName, float delay)
    {
        if (soundManeger == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No soundManeger in effectsManager.");
            return;
        }
        soundManeger.PlaySFX(sfxName, delay);
    }

    public void StopSound()
    {
        if (soundManeger == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No soundManeger in effectsManager.");
            return;
        }
        soundManeger.StopSound();
    }

    public float SFXLength(string sfxName)
    {
        return soundManeger.SFXLength(sfxName);
    }
}
