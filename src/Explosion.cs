/*
 * Damages animals around this object once per activation. The first Update after OnEnable runs
 * ProcessHit, which selects every Animal inside a vertical cylinder around this object and then
 * makes all animals flee. OnEnable clears the getEnemy flag, so a reactivated explosion hits
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explosion : MonoBehaviour
{
    public float XZRange = 10;

    public float YRange = 20;

    private bool getEnemy = false;

    public void ProcessHit()
    {
        Vector3 tPos = transform.position;

        List<Animal> animalsList = ListedUnity<Animal>.List;
        List<Animal> hitedList = new List<Animal>();

        for (int i = 0; i < animalsList.Count; i++)
        {
            // Reach grows with the animal's size horizontally and its height vertically. With
            // XZRange 10 and Size 2, an animal counts within 12 units, compared as a squared
            // distance of 144.
            float range = this.XZRange + animalsList[i].Size;
            float rangeY = animalsList[i].Height + this.YRange;
            if (VectorXZ.SqrMagnitude(animalsList[i].Position - tPos) < range * range)
            {
                if (Mathf.Abs(animalsList[i].Position.y - tPos.y) < rangeY)
                {
                    hitedList.Add(animalsList[i]);
                    animalsList[i].NotifyHit();
                }
            }
        }
        // Special processing runs only after the scan, so every hit animal is notified before any
        // is processed.
        for (int i = 0; i < hitedList.Count; i++)
        {
            hitedList[i].SpecialProcessingHit(false);
        }

        // Flee goes to all animals, not only those hit.
        SetFlee();
    }

    void OnEnable()
    {
        getEnemy = false;
    }

    private void SetFlee()
    {
        List<Animal> list = ListedUnity<Animal>.List;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Notify((int)Animal.MessageID.EventID_Flee, null);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (getEnemy == false)
        {
            getEnemy = true;
            ProcessHit();
        }
    }
}
