/*
 * Sound names for one weapon; InitWeapon fetches this by WeaponAudioName, and Shoot plays
 * shotAudio.
 */
using System.Reflection; 

[Obfuscation(Exclude = true)]
public class WeaponAudioData
{
    public string WeaponAudioName;
    public string shotAudio;
    public string shotEndAudio;
    public string reloadInAudio;
    public string reloadOutAudio;
    public string reloadAudio;
    public string rechamber;
    public string hitAudio;
}
