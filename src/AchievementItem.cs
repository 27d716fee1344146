using System;
using UnityEngine;

/// <summary>
/// One row of the achievement list: name, stars, progress and the button that claims a reached tier.
/// </summary>
public class AchievementItem : MonoBehaviour
{
    public void InitItem(AchievementData achievementData, UIAchievementState achievementState)
    {
        throw new NotImplementedException();
    }
}
