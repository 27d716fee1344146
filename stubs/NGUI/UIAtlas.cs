// Stand-in for NGUI's UIAtlas and UISpriteData: an atlas is a named list of sprite rectangles.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width = 0;
    public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    /// <summary>
    /// The sprite of that name. The atlas art is missing here, so a name it does not list yet
    /// gets a blank entry of size 0, kept for later look-ups.
    /// </summary>
    internal UISpriteData GetSprite(string name)
    {
        for (int i = 0; i < mSprites.Count; i++)
        {
            if (mSprites[i] != null && mSprites[i].name == name)
            {
                return mSprites[i];
            }
        }
        UISpriteData blank = new UISpriteData();
        blank.name = name;
        mSprites.Add(blank);
        return blank;
    }
}
