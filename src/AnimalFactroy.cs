using System;

/// <summary>
/// Creates the animals of a level from their data, at a node, and destroys them again.
/// </summary>
public class AnimalFactroy : Singleton<AnimalFactroy>
{
    public Animal CreateAnim(AnimalData animalData)
    {
        throw new NotImplementedException();
    }

    public Animal CreateAnim(AnimalData animalData, Node node, int regionIndex, int level)
    {
        throw new NotImplementedException();
    }

    public void DestroyAllAnimal()
    {
        throw new NotImplementedException();
    }

    public void DestroyAnimal(Animal animal)
    {
        throw new NotImplementedException();
    }

    public void Unload()
    {
        throw new NotImplementedException();
    }
}
