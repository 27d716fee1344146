// Stand-in for NGUI's UISprite: a widget showing one sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    /// <summary>
    /// The atlas the sprite comes from. The atlas art is missing here, so a sprite given none gets
    /// a blank atlas, as a missing asset would.
    /// </summary>
    internal UIAtlas atlas
    {
        get
        {
            if (mAtlas == null)
            {
                mAtlas = SceneList.Blank("Atlas", true).GetComponent<UIAtlas>();
            }
            return mAtlas;
        }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    /// <summary>The atlas's data for the current sprite name; null without a name.</summary>
    public UISpriteData GetAtlasSprite()
    {
        if (string.IsNullOrEmpty(mSpriteName))
        {
            return null;
        }
        return atlas.GetSprite(mSpriteName);
    }
}
