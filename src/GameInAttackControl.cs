using System;
using UnityEngine;

/// <summary>
/// Runs the player's answer to an attacking animal: the attack button's tap, success and failure.
/// The attack state (GameManger.StartAttack) brings out the axe and shows the tap ring
/// GameManger.NumButton times; every ring tapped in time lets the axe's counter kill the animal, a
/// ring let go or tapped too early fails the attack and loses the mission.
/// </summary>
public class GameInAttackControl : MonoBehaviour
{
    private UIAttackButton attackButton;
    private Animal animal;
    private int clickCount;

    private void Awake()
    {
        attackButton = GetComponentInChildren<UIAttackButton>();
    }

    private void OnEnable()
    {
        SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent += EnterState;
    }

    private void OnDisable()
    {
        if (SingletonUnity<GameInUIManager>.Exists)
        {
            SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent -= EnterState;
        }
    }

    /// <summary>
    /// The attack turns the view to the animal, puts the rifle away for the axe and shows the first
    /// ring; the play state that follows it puts the panel away.
    /// </summary>
    private void EnterState(GameInUIManager.State state)
    {
        if (state != GameInUIManager.State.GameAttackState)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }
        animal = SingletonUnity<GameInUIManager>.Instance.animal;
        clickCount = 0;
        Player player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
        player.AttackChangeSightTurnState(0.2f);
        player.ShowNearWeapon(true);
        SingletonUnity<PlayerCamera>.Instance.LookAttackAnimal(animal.MiddlePoint, 0.3f);
        SingletonUnity<PlayerCamera>.Instance.SetCameraState(PlayerCamera.State.AttackRun);
        // The first attack teaches the tap: the animal holds its blow until the ring is tapped.
        if (SingletonUnity<GameHelperManager>.Instance.GetAttackState())
        {
            animal.SetPlayAnimSpeed(0f);
        }
        ShowRing();
    }

    /// <summary>
    /// A ring somewhere on the screen; while the tip is to be shown it comes at once and waits for
    /// the tap.
    /// </summary>
    private void ShowRing()
    {
        float wait = SingletonUnity<GameHelperManager>.Instance.GetAttackState() ? 0f : 0.3f;
        Vector3 position = new Vector3(UnityEngine.Random.Range(-300f, 300f), UnityEngine.Random.Range(-150f, 150f), 0f);
        attackButton.ShowDialog(position, wait, 0.8f, 1f);
    }

    /// <summary>
    /// The ring was let go: the counter misses, the animal's blow lands and the mission is lost.
    /// </summary>
    public void AttackFailure()
    {
        Player player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
        player.NearWeapon.SetState(2);
        player.PlayCameraAnim(animal.AnimalData);
        SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.SetLevelEnd(LevelManager.LevelState.Lost, 2f);
    }

    /// <summary>
    /// A ring tapped: the next one follows until all are tapped, then the axe's counter kills the
    /// animal (NearWeaponSuccess hands back to play when its clip ends).
    /// </summary>
    public void AttackSucceed()
    {
        if (clickCount < SingletonDontDestoryUnity<GameManger>.Instance.NumButton)
        {
            ShowRing();
            return;
        }
        SingletonDontDestoryUnity<GameManger>.Instance.Player.NearWeapon.SetState(1);
        animal.NotifyHit();
        animal.SpecialProcessingHit(false);
    }

    /// <summary>
    /// A tap in time; the first one ends the tip, saved as shown.
    /// </summary>
    public void ButtonClick()
    {
        clickCount++;
        if (SingletonUnity<GameHelperManager>.Instance.GetAttackState())
        {
            SingletonUnity<GameHelperManager>.Instance.CloseAttack(0f);
            PlayerDataManager.SetHelpAttackState();
        }
    }
}
