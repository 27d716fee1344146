/*
 * Data record pairing a random-animation name with an animation name and integer weight.
 */
using System.Reflection;

[ObfuscationAttribute(Exclude = true)]
public class RandomAnimData
{
    public string RandomAnimName;
    public string animName;
    public int weight;
}
