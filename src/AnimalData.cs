using System.Reflection;

/// <summary>
/// One animal row of the animal table. Fields are filled by name from the data table.
/// </summary>
[Obfuscation(Exclude = true)]
public class AnimalData
{
    /// <summary>
    /// The name levels name as their target and achievements look for.
    /// </summary>
    public string AnimalName;
    public AnimalType animalType;
    /// <summary>
    /// Chance weight of attacking the player; -1 never attacks.
    /// </summary>
    public int attackChance;
    /// <summary>
    /// Name of the animal's resources, such as its attack camera clip.
    /// </summary>
    public string resName;

    /// <summary>
    /// The name as shown for count animals: AnimalName, with an "s" for any count but 1.
    /// </summary>
    public string GetDisplayName(int count)
    {
        if (count == 1)
        {
            return this.AnimalName;
        }
        return this.AnimalName + "s";
    }
}
