/*
 * Draws two buttons that broadcast test hit notifications to every Animal in
 * ListedUnity<Animal>.List, one calling TestNotifyHit on each and the other TestNotifyHitWalk.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestAnim1 : MonoBehaviour
{
    private void OnGUI()
    {
        // GUI.Button returns true only in the OnGUI pass that handles the click, so each press
        // runs one broadcast.
        if (GUI.Button(new Rect(10, 70, 100, 30), "TestHitToRun"))
        {
            TestHitToRun();
        }

        if (GUI.Button(new Rect(10, 130, 100, 30), "TestHitToWalk"))
        {
            TestHitToWalk();
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
    }

    public void TestHitToRun()
    {
        List<Animal> _animalsList = ListedUnity<Animal>.List;
        for (int _i = 0; _i < _animalsList.Count; _i++)
        {
            _animalsList[_i].TestNotifyHit();
        }
    }

    public void TestHitToWalk()
    {
        List<Animal> _animalsList = ListedUnity<Animal>.List;
        for (int _i = 0; _i < _animalsList.Count; _i++)
        {
            _animalsList[_i].TestNotifyHitWalk();
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
    }
}
