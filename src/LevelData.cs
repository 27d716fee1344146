using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One mission row of the level table. Fields are filled by name from the data table, so renaming
/// a field breaks loading.
/// </summary>
[Obfuscation(Exclude = true)]
public class LevelData
{
    public enum MissionMode
    {
        LevelMode,
        RandomMode,
        SpecialMode,
        ChallengeMode,
        CampaignMode,
    }

    public enum GameMode
    {
        Hunt_Mode,
        Wave_Mode,
        Motion_Hunt_Mode,
        Motion_Wave_Mode,
    }

    /// <summary>
    /// The level's closing animation: None skips the last camera, Sneak also hides the decorations.
    /// </summary>
    public enum AnimType
    {
        None,
        Sneak,
    }

    public string LevelName;
    public string RegionName;
    public string ScenceName;
    public string layoutName;
    public string audioName;
    public MissionMode missionMode;
    public GameMode gameMode;
    public AnimType animType;

    public string target;
    public string OrgameName;
    public string RandomAnimalDataName;
    public int goal;
    public int minSpwanCount;
    public int CurrentAnimalLevel;
    public int regionIndex;
    public int regionCount;
    public int PlaceNodeLevel = -1;

    /// <summary>
    /// Names of the nodes that receive the target animals first, joined with '#'; empty for none.
    /// </summary>
    public string specificNode;

    public float levelTime;
    public float startPostion;
    public float bounsValue;
    public int energyCost;
    public int attackPlayerValue = -1;
    public int randMinLevel;
    public int randMaxLevel;
    public bool isReserve;

    public bool isMustSpecilaRequire;
    public string requireTypeOne;
    public float requireTypeOneValue;
    public string requireTypeTwo;
    public float requireTypeTwoValue;
    public string requireTypeThird;
    public float requireTypeThirdValue;
    public bool isMagazineRequire;
    public string requireTypeFour;
    public float requireTypeFourValue;
    public bool isTruckDamperRequire;
    public bool isTruckSpringRequire;

    /// <summary>
    /// The nodes named by specificNode in the given region, or null when the level names none or
    /// none of them is found.
    /// </summary>
    public Node[] GetSpecificNode(int regionIndex)
    {
        if (string.IsNullOrEmpty(specificNode))
        {
            return null;
        }
        string[] names = specificNode.Split('#');
        List<Node> nodes = new List<Node>();
        for (int i = 0; i < names.Length; i++)
        {
            if (names[i].Length == 0)
            {
                continue;
            }
            Node node = Singleton<NodeManager>.Instance.GetLevelNode(regionIndex, names[i]);
            if (node != null)
            {
                nodes.Add(node);
            }
        }
        if (nodes.Count == 0)
        {
            return null;
        }
        return nodes.ToArray();
    }
}
