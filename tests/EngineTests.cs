// The base classes of src/ (Singleton.cs, ListedUnity.cs) and a src/ script built from a scene list,
// running on the engine stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class KeptProbe : SingletonDontDestoryUnity<KeptProbe>
{
}

public class SceneProbe : SingletonUnity<SceneProbe>
{
}

public class ListedProbe : ListedUnity<ListedProbe>
{
}

public class PlainProbe : Singleton<PlainProbe>
{
}

public class EngineTests : GameTest
{
    [Fact]
    public void DontDestroySingletonSurvivesLoadAndDestroysDuplicate()
    {
        Assert.True(EngineHost.Start("EngineTest"));
        KeptProbe first = KeptProbe.Instance;
        Assert.NotNull(first);
        Application.LoadLevel("EngineTest2");
        EngineHost.Frame();
        Assert.Equal("EngineTest2", Application.loadedLevelName);
        Assert.Same(first, KeptProbe.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(KeptProbe)));
        Assert.NotNull(SceneProbe.Instance);
        Application.LoadLevel("EngineTest");
        EngineHost.Frame();
        Assert.Null(GameObject.Find("Other"));
        Assert.False(SceneProbe.Exists);
    }

    [Fact]
    public void UnitySingletonKeepsFirstAndLogsDuplicate()
    {
        Assert.True(EngineHost.Start("EngineTest2"));
        SceneProbe first = SceneProbe.Instance;
        SceneProbe second = new GameObject("Second").AddComponent<SceneProbe>();
        Assert.Same(first, SceneProbe.Instance);
        Assert.True(second != null);
        Object.DestroyImmediate(first.gameObject);
        Assert.Same(second, SceneProbe.Instance);
    }

    [Fact]
    public void PlainSingletonExistsOnlyAfterFirstRead()
    {
        PlainProbe.ClearInstance();
        Assert.False(PlainProbe.Exists);
        PlainProbe a = PlainProbe.Instance;
        Assert.True(PlainProbe.Exists);
        Assert.Same(a, PlainProbe.Instance);
        PlainProbe.ClearInstance();
        Assert.NotSame(a, PlainProbe.Instance);
    }

    [Fact]
    public void ListedUnityRegistersAwakeObjectsOnly()
    {
        ListedProbe.Clear();
        Assert.True(EngineHost.Start("EngineTest"));
        Assert.Single(ListedProbe.List);
        GameObject hidden = EngineHost.AllObjects().First(o => o.name == "Hidden");
        hidden.SetActive(true);
        Assert.Equal(2, ListedProbe.List.Count);
        Object.Destroy(hidden);
        EngineHost.Frame();
        Assert.Single(ListedProbe.List);
    }

    [Fact]
    public void ScriptFromSceneListGetsFieldsAndRuns()
    {
        Assert.True(EngineHost.Start("EngineTest"));
        EnergySlider slider = Object.FindObjectOfType<EnergySlider>();
        Assert.Equal(20f, slider.width);
        Assert.Equal("EnergyEffect", slider.EnergyEffect.name);
        Assert.NotNull(slider.allAtlas);
        slider.CreateSlider(5, 3);
        Assert.Equal(3, slider.GetComponentsInChildren<UISprite>().Count(s => s.enabled && s.gameObject != slider.EnergyEffect));
        Transform spinner = GameObject.Find("Spinner").transform;
        EngineHost.Run(1f);
        Assert.Equal(320f, spinner.eulerAngles.z, 1);
    }

    [Fact]
    public void StateMachineEntersTheGameStatesById()
    {
        Assert.True(EngineHost.Start("EngineTest"));
        NearWeapon axe = Object.FindObjectOfType<NearWeapon>();
        axe.SetState(0);
        Assert.True(axe.animation.IsPlaying("StartCounter"));
        axe.SetState(2);
        Assert.True(axe.animation.IsPlaying("FailureCounter"));
        Assert.False(axe.animation.IsPlaying("StartCounter"));
    }

    [Fact]
    public void NavigationCornersOfAnObstacleTurnWithIt()
    {
        BoxCollider box = new GameObject("Rock").AddComponent<BoxCollider>();
        box.size = new Vector3(2f, 1f, 4f);
        box.transform.position = new Vector3(10f, 0f, 0f);
        box.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        VectorXZ[] corners = NodeNavigation.GetCorners(box, 1f);
        Assert.Equal(13f, corners[0].x, 3);
        Assert.Equal(-2f, corners[0].z, 3);
        Assert.Equal(7f, corners[2].x, 3);
        Assert.Equal(2f, corners[2].z, 3);
        Assert.Equal(4f, (corners[0] - corners[1]).magnitude, 3);
    }
}
