/*
 * Plain data record pairing a number with text content and a flag defaulting to true.
 */
using System.Reflection;

[Obfuscation(Exclude = true)]
public class TipsData {

	public int Num;
	public string Content;
    public bool isYable = true;
}
