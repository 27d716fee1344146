using System;

/// <summary>
/// Plays the game's music and sounds by name, following the music and sound options.
/// </summary>
public class AudioManager : SingletonDontDestoryUnity<AudioManager>
{
    public static string MUSIC_MAIN_MENU;
    public static string Const_BackMusic_Key;
    public static string Const_GameWinSound;
    public static string SOUND_BUY_PACKAGE_OK;
    public static string AUDIO_CLOCK;
    public static string GrenadeTouch;
    public static string HandedWeapon_Boom;
    public static string string_0;
    public static string string_1;
    public static string string_2;
    public static string string_9;
    public static string string_12;
    public static string string_14;
    public static string string_15;
    public static string string_16;
    public static string string_22;
    public static string string_23;
    public static string string_25;
    public static string string_26;

    public void PlaySound(string name)
    {
        throw new NotImplementedException();
    }

    public void PlaySound(string name, float delay)
    {
        throw new NotImplementedException();
    }

    public void PlaySound(string name, float volume, float delay)
    {
        throw new NotImplementedException();
    }

    public void PlayMusic(string name, bool loop, float volume)
    {
        throw new NotImplementedException();
    }

    public void PlayMusic(string name, bool loop, float volume, float delay, float fadeTime)
    {
        throw new NotImplementedException();
    }

    public void PlayMusicClock(string name, float volume, float fadeTime, float interval, int count)
    {
        throw new NotImplementedException();
    }

    public void Stop(string name)
    {
        throw new NotImplementedException();
    }

    public void Stop(string name, float fadeTime)
    {
        throw new NotImplementedException();
    }
}
