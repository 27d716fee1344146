/*
 * Scene singleton that switches the infrared view through Messager and flickers the global
 * _ThermalLuminance shader value while infrared is on. It also moves animal renderers into or out
 * of CharacterShadow. Shadow registration can be turned off by DisableShadowsBeforeRegister, which
 * has to run before animals register to have any effect.
 */
using System;
using UnityEngine;

public class ViewManager : SingletonUnity<ViewManager>
{
    public CharacterShadow characterShadow_0;
    private bool flickering;
    private float flickerTimer;
    private int flickerCount;
    private InfraredManager.ViewMode viewMode;
    /// <summary>
    /// Minimum performance level for SetInfrareMode; the comparison uses the enum's underlying
    /// order.
    /// </summary>
    public PerformanceManager.PerformanceLevel performanceLevel_0 = PerformanceManager.PerformanceLevel.Low;
    private bool shadowsEnabled = true;

    public void DisableShadows()
    {
        SingletonUnity<CharacterShadow>.Instance.RemoveShadow();
    }

    public void DisableShadowsBeforeRegister()
    {
        // Below the Hight level the flag drops for good. Nothing here sets it back to true, so
        // later RegisterAnimalShadow calls do nothing.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Hight)
        {
            this.shadowsEnabled = false;
            SingletonUnity<CharacterShadow>.Instance.RemoveShadow();
        }
    }

    public void RegisterAnimalShadow(Animal animal)
    {
        if ((animal != null) && this.shadowsEnabled)
        {
            Renderer[] componentsInChildren = animal.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                Renderer renderer = componentsInChildren[i];
                // Renderers go to layer 12 before registration; RemoveDieShadow puts them back on
                // layer 9.
                renderer.gameObject.layer = 12;
            }
            SingletonUnity<CharacterShadow>.Instance.RegisterShadow(componentsInChildren, false);
        }
    }

    public void RemoveDieShadow(Animal animal)
    {
        if (animal != null)
        {
            Renderer[] componentsInChildren = animal.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                Renderer renderer = componentsInChildren[i];
                renderer.gameObject.layer = 9;
            }
            SingletonUnity<CharacterShadow>.Instance.RemoveShadow(componentsInChildren);
        }
    }

    public void SetDefaultMode()
    {
        // The guard skips redundant Messager calls when the mode is already set.
        if (this.viewMode != InfraredManager.ViewMode.Default)
        {
            this.viewMode = InfraredManager.ViewMode.Default;
            Messager.SetViewMode(false);
        }
    }

    public void SetInfrareMode()
    {
        if ((this.viewMode != InfraredManager.ViewMode.Infrared) && (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() >= this.performanceLevel_0))
        {
            this.viewMode = InfraredManager.ViewMode.Infrared;
            Messager.SetViewMode(true);
        }
    }

    private void Update()
    {
        if ((this.viewMode != InfraredManager.ViewMode.Default) && this.Flickering)
        {
            this.flickerTimer -= Time.deltaTime;
            if (this.flickerTimer <= 0f)
            {
                // Even counts dim to 0.2 and odd counts restore 1, so each timer expiry toggles
                // the brightness.
                if ((this.flickerCount % 2) == 0)
                {
                    Shader.SetGlobalFloat("_ThermalLuminance", 0.2f);
                }
                else
                {
                    Shader.SetGlobalFloat("_ThermalLuminance", 1f);
                }
                this.flickerCount++;
                // Each toggle waits a random 0.02–0.1 s, so the flicker is irregular.
                this.flickerTimer = UnityEngine.Random.Range(0.02f, 0.1f);
            }
        }
    }

    /// <summary>
    /// Only Update reads this. Setting it false stops the toggling but leaves the last luminance
    /// value in place.
    /// </summary>
    public bool Flickering
    {
        get
        {
            return this.flickering;
        }
        set
        {
            this.flickering = value;
        }
    }

    public InfraredManager.ViewMode CurrentViewMode
    {
        get
        {
            return this.viewMode;
        }
    }
}
