/*
 * Plain data holder. DamgeMultiple defaults to 1.0, and the other fields take their type defaults.
 */
using System.Reflection;

[Obfuscation(Exclude = true)]
public class BodyData
{
	public string BodyName;
	public float DamgeMultiple = 1.0f;
	public float KillBounsRating;
	public int isUseInfrared;
}
