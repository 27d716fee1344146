/*
 * Draws an energy bar as a row of dim NGUI sprites, one per unit of capacity, and animates changes
 * in how many are lit. CreateSlider must run first, since it builds the sprites, scales the layout
 * to the screen aspect and finds EnergyEffect's tweeners and sprite. UpdateSlider then moves
 * EnergyEffect over the changed segment, replays its tweens and starts a coroutine: a gain blinks
 * the newest segment in, and a loss blinks the lost ones out. curCount is shared with those
 * coroutines. All timing uses real time, so Time.timeScale does not affect the animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnergySlider : MonoBehaviour
{
    public UIAtlas allAtlas;
    public GameObject EnergyEffect;

    /// <summary>
    /// Segment size and spacing in layout units; CreateSlider scales width and intervalWidth in
    /// place.
    /// </summary>
    public float width = 10;
    public float height = 22;
    public float intervalWidth = 8;
    public float startx = 0.5f;
    public float starty = 0.5f;
    string showAtlasName = "Mainplay_info_energy2";

    UISprite[] sprites;
    float screenScale;
    float dynamicScale = 1f;
    float intervalScale = 1f;
    int hei;
    int wid;
    UITweener[] tweeners;
    public void CreateSlider(int totalCapacity, int len)
    {
        tweeners = EnergyEffect.GetComponentsInChildren<UITweener>();
        // Screen aspect ratio times 7. For 1920x1080 this is about 12.44, and dynamicScale becomes
        // about 0.0156, shrinking width 10 to about 0.156 and spacing 8 to about 0.124 while
        // height stays 22. Calling CreateSlider again would scale these fields a second time.
        screenScale = Screen.width * 1f / Screen.height * 7f;
        sprites = new UISprite[totalCapacity];

        dynamicScale = screenScale / 800;
        width *= dynamicScale;
        intervalScale = 1;
        intervalWidth *= dynamicScale;
        height *= intervalScale;
        int inWidth = Mathf.CeilToInt(width);
        int inHeight = Mathf.CeilToInt(height);

        for (int i = 0; i < totalCapacity; i++)
        {
            UISprite uiSprite = NGUITools.AddSprite(this.gameObject, allAtlas, showAtlasName);
            // Multiplying the colour halves every channel, alpha included, so segments start
            // dimmed.
            uiSprite.color = uiSprite.color * 0.5f;
            sprites[i] = uiSprite;

            uiSprite.width = Mathf.CeilToInt(width);
            uiSprite.height = Mathf.CeilToInt(height);
            // Segment i is centred at the bar start plus i spacings. Its y is starty on a 480-unit
            // scale, so 0.5 gives 240.
            uiSprite.SetRect((startx - 0.5f) * screenScale + intervalWidth * i - inWidth * 0.5f, starty * 480 - inHeight * 0.5f, inWidth, inHeight);
            curCount = len;
            uiSprite.depth = 16;
            // Only the first len segments are visible; the rest exist but stay disabled until
            // energy rises.
            if (len - 1 < i)
            {
                uiSprite.enabled = false;
            }
        }
        effectSprite = EnergyEffect.GetComponent<UISprite>();
        hei = effectSprite.height;
        wid = effectSprite.width;
    }

    int curCount;


    public void UpdateSlider(int count)
    {
        // The effect keeps at least its original size, because intervalScale is 1 and the larger
        // scale is used.
        float insWidd = wid * Mathf.Max(dynamicScale, intervalScale);
        float insHei = hei * Mathf.Max(dynamicScale, intervalScale);

        if (curCount > count)
        {
            float enterValue = curCount - 1;
            // On a loss the effect sits over the old last segment, or halfway back when exactly
            // two were lost. From 5 to 3, enterValue is 3.5, between segments 3 and 4.
            if (curCount - count == 2)
            {
                enterValue -= 0.5f;
            }
            effectSprite.SetRect((startx - 0.5f) * screenScale - insWidd * 0.5f + intervalWidth * enterValue, starty * 480 - insHei * 0.5f, insWidd, insHei);
            PlayEffect();
            StartCoroutine(Repeat(0.7f, count, curCount));
        }
        else if (curCount < count)
        {
            // On a gain the effect sits over the new last segment. Segments before it turn on at
            // once, and the last one waits for AddRepeat: from 2 to 4, sprites[2] appears now and
            // sprites[3] after 0.7 seconds.
            float enterValue = count - 1;
            effectSprite.SetRect((startx - 0.5f) * screenScale - insWidd * 0.5f + intervalWidth * enterValue, starty * 480 - insHei * 0.5f, insWidd, insHei);
            PlayEffect();
            for (int i = curCount; i < count - 1; i++)
            {
                sprites[i].enabled = true;
                sprites[i].alpha = 0.5f;
            }
            StartCoroutine(AddRepeat(0.7f, count));
        }
        // Updated at once, so running coroutines read the new value while they animate.
        curCount = count;

    }

    IEnumerator AddRepeat(float time, int enabledCount)
    {
        float delay = time;
        float fade = 0;
        int count = enabledCount;
        int statu = 0;
        yield return WaitForRealSeconds(delay);
        sprites[count - 1].enabled = true;
        statu = 0;
        fade = 0f;
        // fade runs 0 to 1 and the sprite shows half of it. Alpha therefore rises to 0.5 in 0.25
        // seconds, falls to 0 in about 0.33 seconds and rises to 0.5 again.
        while (true)
        {
            switch (statu)
            {
                case 0:
                    fade += RealTime.deltaTime * 4;
                    if (fade >= 1)
                    {
                        fade = 1f;
                        statu = 1;
                    }
                    break;
                case 1:
                    fade -= RealTime.deltaTime * 3f;
                    if (fade <= 0)
                    {
                        fade = 0f;
                        statu = 2;
                    }
                    break;
                case 2:
                    fade += RealTime.deltaTime * 4;
                    if (fade >= 1)
                    {
                        fade = 1f;
                        sprites[count - 1].alpha = fade * 0.5f;
                        yield break;
                    }
                    break;


            }
            sprites[count - 1].alpha = fade * 0.5f;
            yield return null;
        }
    }

    IEnumerator Repeat(float time, int maxCount, int enabledCount)
    {
        float delay = time;
        float fade = 0;
        int statu = 0;
        int index = 0;
        int max = maxCount;
        int count = enabledCount;
        // After the delay the lost segments fade from full to zero, back up and to zero again, at
        // rates of 4, 3 and 4 per second.
        yield return WaitForRealSeconds(delay);
        statu = 0;
        fade = 1f;

        while (true)
        {
            switch (statu)
            {
                case 0:
                    fade -= RealTime.deltaTime * 4;
                    if (fade <= 0)
                    {
                        fade = 0;
                        statu = 1;
                    }
                    break;
                case 1:
                    fade += RealTime.deltaTime * 3;
                    if (fade >= 1)
                    {
                        fade = 1f;
                        statu = 2;
                    }
                    break;
                case 2:
                    fade -= RealTime.deltaTime * 4;
                    if (fade <= 0)
                    {
                        fade = 0f;
                        // Segments from maxCount up to the old count blink out and end fully
                        // transparent but still enabled; those restored since are left alone.
                        for (index = Mathf.Max(max, curCount); index < count; index++)
                        {
                            sprites[index].alpha = fade * 0.5f;
                        }
                        yield break;
                    }
                    break;
            }
            // Starting at the larger of maxCount and the current count skips segments regained
            // since the loss began.
            for (index = Mathf.Max(max, curCount); index < count; index++)
            {
                sprites[index].alpha = fade * 0.5f;
            }
            yield return null;
        }
    }

    UISprite effectSprite;


    /// <summary>
    /// Yields once per frame until the given seconds of real time have passed; a zero or negative
    /// time finishes without yielding.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = 0;
        float delay = time;
        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
    }

    void PlayEffect()
    {
        // Each tween is reset before playing, so repeated updates replay it from the start.
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].ResetToBeginning();
            tweeners[i].PlayForward();
        }
    }
}
