using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the animals of a level from their data, at a node, and destroys them again. Each
/// animal's model is loaded once from NeedRecord/Animal/ and kept until Unload.
/// </summary>
public class AnimalFactroy : Singleton<AnimalFactroy>
{
    private Dictionary<string, GameObject> mModels = new Dictionary<string, GameObject>();

    public Animal CreateAnim(AnimalData animalData)
    {
        GameObject model;
        if (!mModels.TryGetValue(animalData.resName, out model))
        {
            model = Resources.Load("NeedRecord/Animal/" + animalData.resName) as GameObject;
            mModels.Add(animalData.resName, model);
        }
        Animal animal = (Object.Instantiate(model) as GameObject).GetComponent<Animal>();
        animal.SetAnimalData(animalData);
        return animal;
    }

    /// <summary>
    /// An animal of the region at a free place of node, turned at random and set on the ground.
    /// Null when level animals already live: the level's count is full.
    /// </summary>
    public Animal CreateAnim(AnimalData animalData, Node node, int regionIndex, int level)
    {
        if (ListedUnity<Animal>.List.Count >= level)
        {
            return null;
        }
        Animal animal = CreateAnim(animalData);
        animal.RegionIndex = regionIndex;
        animal.SetNode(node);
        animal.Position = node.GetRandomEmptyPosition(animal.Size).toVector3(node.transform.position.y);
        animal.transform.eulerAngles = new Vector3(0f, Random.Range(0f, 360f), 0f);
        animal.InitGround();
        return animal;
    }

    /// <summary>
    /// Destroyed at the end of the frame, but off the list at once, so a new level counts without
    /// them.
    /// </summary>
    public void DestroyAllAnimal()
    {
        List<Animal> animals = ListedUnity<Animal>.List;
        for (int i = 0; i < animals.Count; i++)
        {
            Object.Destroy(animals[i].gameObject);
        }
        ListedUnity<Animal>.Clear();
    }

    public void DestroyAnimal(Animal animal)
    {
        Object.Destroy(animal.gameObject);
    }

    public void Unload()
    {
        mModels.Clear();
    }
}
