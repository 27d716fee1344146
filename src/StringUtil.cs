/*
 * Keeps a loaded text table and builds objective strings for the level UI. GetText returns None
 * until InitString has loaded a table, and the key itself when it is missing.
 */
using System.Collections.Generic;

using System.Text;

public class StringUtil
{
	public static string[] LanguageNames = new string[]
	{
		"English",
		"Other"
	};

	public enum LanguageType
	{
		English
	}

	private static Dictionary<string, string> texts;

	private static StringBuilder builder = new StringBuilder(1024);

	public static string GetObjectInfoStr(LevelManager levelManager)
	{
		LevelData levelData = levelManager.CurrentLevelData;
		AnimalData animalData = DataManager.GetAnimData(levelData.target);
		return GetObjectInfoStr(levelData, animalData);
	}

	public static string GetObjectInfoStr(LevelData levelData, AnimalData animalData)
	{
		// With goal 5 this reads Kill 5 followed by the display name for a count of 5; a set
		// OrgameName is appended inside the bracketed markup tags.
		string text = "Kill " + levelData.goal + " " + animalData.GetDisplayName(levelData.goal);
		if (!string.IsNullOrEmpty(levelData.OrgameName))
		{
			text = text + " with a [65ea37]" + levelData.OrgameName + "[-] shot";
		}
		return text;
	}

	public static string GetPlayingObjectInfoStr(LevelManager levelManager)
	{
		LevelData levelData = levelManager.CurrentLevelData;
		AnimalData animalData = DataManager.GetAnimData(levelData.target);
		string objectInfoStr = GetObjectInfoStr(levelData, animalData);
		// Appends progress such as (2/5), from MaxKills and goal.
		return objectInfoStr + " (" + levelManager.MaxKills + "/" + levelData.goal + ")";
	}

	public static string GetText(string key)
	{
		string result = null;
		if (texts == null)
		{
			return "None";
		}
		if (!texts.TryGetValue(key, out result))
		{
			return key;
		}
		return result;
	}

	public static void InitString(LanguageType languageType)
	{
		// The enum value indexes LanguageNames, so English loads the table named English.
		string curLanguageName = LanguageNames[(int)languageType];
		DataReader.LoadTable(curLanguageName, out texts);
	}
}
