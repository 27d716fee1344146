/*
 * GetSource lazily adds one AudioSource per clip name to this object, loads its clip from
 * Resources and keeps it for reuse, so sounds and music share one cache. Every play runs as a Play
 * coroutine, which waits, starts the source and fades it in. Music also records its name and
 * coroutine in musicName and musicPlay, so starting new music or stopping the current one cancels
 * the old coroutine first. The sound and music options are read on each call, so switching one
 * only affects later calls, not clips already playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sounds by name, following the music and sound options. A name is
/// the clip's path under Resources; each name plays on an AudioSource of its own, and one music
/// plays at a time.
/// </summary>
public class AudioManager : SingletonDontDestoryUnity<AudioManager>
{
    public static string MUSIC_MAIN_MENU = "Sounds/music_menu";
    public static string Const_BackMusic_Key = "Sounds/music_menu";
    public static string Const_GameWinSound = "Sounds/game_win";
    public static string SOUND_BUY_PACKAGE_OK = "Sounds/buy_package_ok";
    public static string AUDIO_CLOCK = "Sounds/clock";
    public static string GrenadeTouch = "Sounds/grenade_explosion";
    public static string HandedWeapon_Boom = "Sounds/rocket_launch";
    public static string SOUND_GAME_LOSE = "Sounds/game_lose";
    public static string SOUND_THERMAL_ON = "Sounds/thermal_on";
    public static string SOUND_STUNGRENADE_EXPLOSION = "Sounds/stungrenade_explosion";
    public static string MUSIC_MOTION = "Sounds/music_motion";
    public static string MUSIC_ATTACK = "Sounds/music_attack";
    public static string MUSIC_WAVE = "Sounds/music_wave";
    public static string SOUND_BULLET_SHOT = "Sounds/bullet_shot";
    public static string SOUND_BULLET_FLY = "Sounds/bullet_fly";
    public static string SOUND_LEVEL_UP = "Sounds/level_up";
    public static string SOUND_UPGRADE_FINISHED = "Sounds/upgrade_finished";

    /// <summary>
    /// Entries are never removed. A name with no clip under Resources still gets a source, with a
    /// null clip.
    /// </summary>
    private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

    /// <summary>
    /// Null while no music has been started or after it was stopped. It stays set when non-looping
    /// music simply ends.
    /// </summary>
    private string musicName;

    private Coroutine musicPlay;

    private AudioSource GetSource(string name)
    {
        AudioSource source;
        if (!sources.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
            sources.Add(name, source);
        }
        return source;
    }

    public void PlaySound(string name)
    {
        PlaySound(name, 1f, 0f);
    }

    public void PlaySound(string name, float delay)
    {
        PlaySound(name, 1f, delay);
    }

    public void PlaySound(string name, float volume, float delay)
    {
        if (PlayerDataManager.ReadSound())
        {
            // A sound plays once, without fade or loop. Since a name has one source, playing it
            // again while it sounds restarts it.
            StartCoroutine(Play(GetSource(name), false, volume, delay, 0f, 0f, 1));
        }
    }

    public void PlayMusic(string name, bool loop, float volume)
    {
        PlayMusic(name, loop, volume, 0f, 0f);
    }

    /// <summary>
    /// The music already playing under this name goes on; another music stops.
    /// </summary>
    public void PlayMusic(string name, bool loop, float volume, float delay, float fadeTime)
    {
        // Skips only when this name is the current music and still playing. Calling it with the
        // current name after non-looping music ended starts it again through StartMusic.
        if (PlayerDataManager.ReadMusic() && !(name == musicName && GetSource(name).isPlaying))
        {
            StartMusic(name, Play(GetSource(name), loop, volume, delay, fadeTime, 0f, 1));
        }
    }

    /// <summary>
    /// Music played count times, each time interval seconds after the last one ended.
    /// </summary>
    public void PlayMusicClock(string name, float volume, float fadeTime, float interval, int count)
    {
        if (PlayerDataManager.ReadMusic())
        {
            // Unlike PlayMusic, this restarts even when the same music is playing, because
            // StartMusic stops it first.
            StartMusic(name, Play(GetSource(name), false, volume, 0f, fadeTime, interval, count));
        }
    }

    public void Stop(string name)
    {
        Stop(name, 0f);
    }

    public void Stop(string name, float fadeTime)
    {
        if (name == musicName)
        {
            musicName = null;
            StopCoroutine(musicPlay);
        }
        AudioSource source;
        if (sources.TryGetValue(name, out source))
        {
            StartCoroutine(FadeOut(source, fadeTime));
        }
    }

    private void StartMusic(string name, IEnumerator play)
    {
        if (musicName != null)
        {
            // With no fade time FadeOut's loop does not run, so the old source stops before
            // StartCoroutine returns. musicName is set only after this, since Stop compares
            // against it.
            Stop(musicName);
        }
        musicName = name;
        musicPlay = StartCoroutine(play);
    }

    /// <summary>
    /// Fades in from silence over fadeTime each time it starts.
    /// </summary>
    private IEnumerator Play(AudioSource source, bool loop, float volume, float delay, float fadeTime, float interval, int count)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        source.loop = loop;
        for (int i = 0; i < count; i++)
        {
            source.Play();
            for (float time = 0f; time < fadeTime; time += Time.deltaTime)
            {
                // Volume rises linearly: with volume 0.8 and fadeTime 2 it is 0.4 one second in. A
                // fadeTime of 0 skips the ramp.
                source.volume = volume * time / fadeTime;
                yield return null;
            }
            source.volume = volume;
            if (i + 1 < count)
            {
                // The fade already used fadeTime seconds of the clip, so the wait is the rest of
                // it plus interval. A 3 s clip with a 1 s fade and a 2 s interval waits 4 s,
                // starting the next play 2 s after the clip ends.
                yield return new WaitForSeconds(Mathf.Max(0f, source.clip.length - fadeTime) + interval);
            }
        }
    }

    private IEnumerator FadeOut(AudioSource source, float fadeTime)
    {
        float volume = source.volume;
        for (float time = 0f; time < fadeTime; time += Time.deltaTime)
        {
            source.volume = volume * (1f - time / fadeTime);
            yield return null;
        }
        source.Stop();
        // The starting volume is put back after stopping, so the source is not left silent for its
        // next Play.
        source.volume = volume;
    }
}
