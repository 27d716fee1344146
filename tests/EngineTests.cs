// The game's own state machine and navigation maths, on the engine stand-in.
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
    [Fact]
    public void StateMachineEntersTheGameStatesById()
    {
        // Loads the axe prefab from Resources. SetState takes a numeric id: id 0 must play
        // StartCounter, and id 2 must switch to FailureCounter and stop StartCounter.
        NearWeapon axe = (Object.Instantiate(Resources.Load("NeedRecord/Weapon/melee_axe1")) as GameObject).GetComponent<NearWeapon>();
        axe.SetState(0);
        Assert.True(axe.animation.IsPlaying("StartCounter"));
        axe.SetState(2);
        Assert.True(axe.animation.IsPlaying("FailureCounter"));
        Assert.False(axe.animation.IsPlaying("StartCounter"));
    }

    [Fact]
    public void NavigationCornersOfAnObstacleTurnWithIt()
    {
        // A worked case for GetCorners. The box is 2 wide on x and 4 long on z. The margin of 1
        // grows each side, giving half-extents of 2 and 3. Turned 90 degrees about y, a local
        // point (x, z) lands at the centre plus (z, -x). So local (2, 3) lands at (13, -2) and
        // local (-2, -3) lands at (7, 2). That makes corners 0 and 2 diagonally opposite, while
        // corners 0 and 1 span the side that is 4 long.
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

    [Fact]
    public void ASingletonReadBeforeItWakesStaysAndACopyLeavesItRegistered()
    {
        // One object wakes them in this order: GameManger's Awake reads DataManager, ShowMissionManager's MenuUIManager.
        GameObject go = new GameObject("Managers");
        // No Awake runs while the object is inactive. The components therefore all wake in the
        // order they were added, once the object is set active.
        go.active = false;
        go.AddComponent<GameManger>();
        go.AddComponent<DataManager>();
        go.AddComponent<ShowMissionManager>();
        go.AddComponent<MenuUIManager>();
        go.active = true;
        Assert.NotNull(SingletonDontDestoryUnity<DataManager>.Instance);
        Assert.True(SingletonUnity<MenuUIManager>.Exists);
        // A second DataManager on another object must not take over. The registered instance must
        // stay on the first object, and nothing may throw.
        new GameObject("Copy").AddComponent<DataManager>();
        Assert.True(SingletonDontDestoryUnity<DataManager>.Exists);
        Assert.Same(go, DataManager.Instance.gameObject);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AShadowBuiltAgainAfterItsComponentWasDisabledIsDrawn()
    {
        Assert.True(EngineHost.Start("Main"));
        CharacterShadow shadow = CharacterShadow.Instance;
        shadow.shadowLayers = 1;
        // The component is toggled off and on before the shadow is built and registered again. The
        // projector must still end up enabled.
        shadow.enabled = false;
        shadow.enabled = true;
        shadow.InitShadow();
        shadow.RegisterShadow();
        Assert.True(Object.FindObjectOfType<Projector>().enabled);
    }
}
