/*
 * Drives the in-level NGUI panels as a state machine. SetState shows and hides the panel objects
 * for each State, changes Time.timeScale for some states, tells onStateEnterEvent subscribers, and
 * records the previous state so ReturnPause can go back to it. The Escape key and ClickBackState
 * both go through BackState. BackState closes the top UITopMenu dialog first and otherwise steps
 * back according to the current state. wasSightShown carries the sight panel's visibility across
 * pause, attack and buy, so going back to play restores it. A separate animation object serves
 * both as a black backdrop and as a white flash driven by its tween.
 */
using System;
using UnityEngine;

public class GameInUIManager : SingletonUnity<GameInUIManager> {
    /// <summary>
    /// Raised by SetState after the panels are switched, with the state being entered;
    /// GameLastShowState does not raise it.
    /// </summary>
    public Action<State> onStateEnterEvent;

    public GameObject gameInPlay;
    public GameObject gameInOver;
    public GameObject gamePreView;
    public GameObject gameInPause;
    public GameObject gameInSight;
    public GameObject gameAttack; 
    public GameObject GameInMask;
    public GameObject gameBuy;
    public GameObject gameInPreOver; 
    public GameObject gameOverHelp; 
    public GameObject gameLastShow;
    public Animal animal;
    public int introduceId;
    public int BuyValue;
    public bool bTutorial;

    [HideInInspector]
    public bool noShowAd = false;

    /// <summary>
    /// Holds the sight panel's visibility from when pause, attack or buy was entered, and is
    /// reapplied on GamePlayState. Example: the sight is open, the player pauses, then presses
    /// back; this is true, so the sight panel reappears.
    /// </summary>
    private bool wasSightShown;
    /// <summary>
    /// Starts at the preview state; Awake hides the other panels but leaves gamePreView as it is.
    /// </summary>
    private State state = State.GamePreViewState;
    /// <summary>
    /// The state held before the latest SetState call; ReturnPause re-enters it.
    /// </summary>
    private State stateOld;
    /// <summary>
    /// Once false, BackState ignores every back request; within this class only SetClickEnable
    /// changes it.
    /// </summary>
    private bool isGameUIClicked = true;

    public enum State {
        GamePreViewState = 0,
        GamePlayState = 1,
        GamePauseState = 2,
        GamePreOverState = 3,
        GameHelpOverState = 4,
        GameAttackState = 5,
        GameOverState = 6,
        GameBuyState = 7,
        GameLastShowState = 8,
    }

    public State CurrentState {
        get { 
            return state;
        }
    }

    public void SetClickEnable() {
        // A mask of 0 leaves no layer to receive NGUI events on the current camera, and clearing
        // the flag below also shuts off the back key.
        if (UICamera.current != null)
            UICamera.current.eventReceiverMask = 0;
        this.isGameUIClicked = false;
    }


    protected override void Awake() {
        base.Awake();
        // Deactivating recursively and then activating only the root leaves gameLastShow itself
        // active with its children hidden.
        gameLastShow.SetActiveRecursively(false);
        NGUITools.SetActive(gameInPlay,false);
        NGUITools.SetActive(gameInOver,false);
        NGUITools.SetActive(gameInPause, false);
        NGUITools.SetActive(gameInSight, false);
        NGUITools.SetActive(gameBuy, false);
        NGUITools.SetActive(GameInMask, false);
        NGUITools.SetActive(gameInPlay, false);
        NGUITools.SetActive(gameInPreOver, false);
        NGUITools.SetActive(gameAttack, false);
        NGUITools.SetActive(gameOverHelp, false);
        gameLastShow.active = true;
    }

    void Start()
    {
        LevelData levelData = GameManger.Instance.LevelManager.CurrentLevelData;
        // Starts the current level's music track named by its audioName.
        AudioManager.Instance.PlayMusicClock(levelData.audioName, 1.0f, 1.0f, 2.0f,16);
    }

    public void GameInPauseExit()
    {
        // Leaving from pause counts as an ended mission, and the time scale is reset to undo the
        // freeze from GamePauseState before exiting.
        PlayerDataManager.EndedMissionCount++;
        Time.timeScale = 1;
        GameManger.Instance.ExitGamein();
    }

    /// <summary>
    /// The preview's start button: the hunt begins.
    /// </summary>
    public void ClickStartGame()
    {
        GameManger.Instance.StartLevel();
    }

    public void ReturnPause()
    {
        // Pause froze time, so time is restored before going back to the state that was active
        // before the pause.
        Time.timeScale = 1;
        SetState(stateOld);
    }

    private void InternalEnterState(State stateArg) {
        if (onStateEnterEvent != null) {
            onStateEnterEvent.Invoke(stateArg);
        }
    }

    public void SetState(State stateArg)
    {
        // Each case switches only the panels it names; any other panel keeps its current activity.
        switch (stateArg)
        {
            case State.GamePreViewState :  
               NGUITools.SetActive(gamePreView, true);
               NGUITools.SetActive(GameInMask, false);
               InternalEnterState(stateArg);
                break;
            case State.GamePlayState :  
               NGUITools.SetActive(gameInPause, false);
               NGUITools.SetActive(gamePreView, false);
               NGUITools.SetActive(gameInPlay, true);
               NGUITools.SetActive(gameBuy, false);
               // Brings the sight panel back only if it was open when pause, attack or buy was
               // entered.
               NGUITools.SetActive(gameInSight, wasSightShown);
               NGUITools.SetActive(GameInMask, false);
               InternalEnterState(stateArg);
                break;
            case State.GamePauseState :
               // Freezes gameplay while the pause panel is up; ReturnPause or BackState sets the
               // scale back to 1.
               Time.timeScale = 0;
               // Read before the sight panel is hidden below, so it captures the visibility the
               // player had.
               wasSightShown = gameInSight.active;
               NGUITools.SetActive(gameInPlay, false);
               NGUITools.SetActive(gameInSight, false);
               NGUITools.SetActive(gameInPause, true);
               NGUITools.SetActive(GameInMask, true);
               InternalEnterState(stateArg);
                break;
            case State.GamePreOverState:
               NGUITools.SetActive(gameInPreOver, true);
               NGUITools.SetActive(gameInPlay, false);
               NGUITools.SetActive(gameInSight, false);
               NGUITools.SetActive(gameInPause, false);
               NGUITools.SetActive(GameInMask, true);
               InternalEnterState(stateArg);
              break;
            case State.GameHelpOverState:
               NGUITools.SetActive(gameOverHelp, true);
               NGUITools.SetActive(gameInPreOver, false);
               NGUITools.SetActive(gameInPlay, false);
               NGUITools.SetActive(gameInSight, false);
               NGUITools.SetActive(gameInPause, false);
               NGUITools.SetActive(GameInMask, true);
               InternalEnterState(stateArg);
              break;
            case State.GameAttackState:
               // Attack runs at normal speed even when it is entered from a frozen state.
               Time.timeScale = 1;
               wasSightShown = gameInSight.active;
               NGUITools.SetActive(gameInPlay, false);
               NGUITools.SetActive(gameInSight, false);
               NGUITools.SetActive(gameInPause, false);
               NGUITools.SetActive(gameAttack, true);
               NGUITools.SetActive(GameInMask, false);
               InternalEnterState(stateArg);
               break;
            case State.GameOverState:
                {
                    // The result screen pays the mission's reward into the save data.
                    GameManger.Instance.LevelManager.GetReward();
                    NGUITools.SetActive(gameInPlay, false);
                    NGUITools.SetActive(gameAttack, false);
                    NGUITools.SetActive(gameInOver, true);
                    NGUITools.SetActive(GameInMask, true);
                    InternalEnterState(stateArg);
                }
            break;
            case State.GameBuyState:
               // Buying freezes time like pause; BackState unfreezes it before returning to play.
               Time.timeScale = 0;
               wasSightShown = gameInSight.active;
               NGUITools.SetActive(gameInPlay, false);
               NGUITools.SetActive(gameInSight, false);
               NGUITools.SetActive(gameInPause, false);
               NGUITools.SetActive(GameInMask, true);
               NGUITools.SetActive(gameBuy, true);
               InternalEnterState(stateArg);
              break;
            case State.GameLastShowState:
               // Only hides the play and sight panels; no event is raised and the time scale is
               // left as it is.
               NGUITools.SetActive(gameInPlay, false);
               NGUITools.SetActive(gameInSight, false);
               break;
        }

        // The previous state is kept before the new one is stored, so ReturnPause goes back to
        // whatever preceded the latest call.
        stateOld = state;
        state = stateArg;
    }


    void Update() {
        // Check if Escape is pressed
        if (Input.GetKeyDown(KeyCode.Escape)) {
            BackState(false);
        }
    }

    /// <summary>
    /// The back key handles the top dialog first. When UITopMenu reports NoDialogOpen false, the
    /// dialog is closed and the game state stays as it is. A second press then leaves the state.
    /// </summary>
    public void BackState(bool ignoreTopUi) {
        // Once SetClickEnable has run, back presses from both the key and the button are dropped.
        if (!isGameUIClicked) return;

        if (state == State.GamePlayState) {
            // With noShowAd set, pressing back during play does nothing.
            if (!noShowAd)
                SetState(State.GamePauseState);
        }
        else if (state == State.GamePauseState) {           
            if (!UITopMenu.Instance.NoDialogOpen) {
                UITopMenu.Instance.CloseDialog();
            } else {
                // Resuming through back also disables the feature view and unfreezes time before
                // the play panels return.
                GameManger.Instance.DisableFeatureView();               
                Time.timeScale = 1;
                SetState(State.GamePlayState);
            }
        }
        else if (state == State.GameOverState) {            
            // As in play, noShowAd blocks back on the result screen, so it neither closes dialogs
            // nor exits.
            if (!noShowAd) {                
                if (!UITopMenu.Instance.NoDialogOpen) {
                    UITopMenu.Instance.CloseDialog();
                } else {
                    Time.timeScale = 1;
                    GameManger.Instance.ExitGamein();
                }
            }
        }
        else if (state == State.GameHelpOverState) {
            // The lost lesson's tips: back closes them as their close button does.
            if (!UITopMenu.Instance.NoDialogOpen) {
                UITopMenu.Instance.CloseDialog();
            } else {
                // Delegates to the tips dialog's own close logic instead of changing the state
                // here.
                gameOverHelp.GetComponent<UIOrganTipsDialog>().CloseDialog();
            }
        }
        else if (state == State.GameBuyState) {            
           if (!UITopMenu.Instance.NoDialogOpen) {
               UITopMenu.Instance.CloseDialog();
           } else {
               Time.timeScale = 1;
               SetState(State.GamePlayState);
           }
        } 
        else if (state == State.GamePreOverState) 
        {
            // In pre-over, back only closes a top dialog that reports itself closable; otherwise
            // it does nothing.
            if (UITopMenu.Instance.TopDialogClosable)
            {
                UITopMenu.Instance.CloseDialog();
            }
        }
    }

    public void ClickBackState()
    {
        BackState(true);
    }

    public void SendGameInSightMessage(string messageName)
    {
        if (gameInSight != null)
        {
            // DontRequireReceiver lets the message go out even when no component on the sight
            // panel handles it; an unassigned panel skips the send.
            gameInSight.SendMessage(messageName,SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SendGameInUIMessage(string messageName)
    {
        if (gameInPlay != null)
        {
            gameInPlay.SendMessage(messageName,SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void OnDestroy() {
        // Drops subscribers and the animal reference before the singleton base runs its own
        // teardown.
        onStateEnterEvent = null;
        animal = null;
        base.OnDestroy();
    }

    public void SetBkGameObject(bool isShow)
    {
        if (isShow)
        {
           // Used as a backdrop, the shared animation sprite is tinted black; hiding it leaves its
           // colour unchanged.
           UISprite sprite = animation.GetComponent<UISprite>();
            sprite.color = Color.black;
        }
        NGUITools.SetActive(animation, isShow);
    }



    public GameObject animation;
    public void SetFlashObject()
    {

        // The flash starts white at zero alpha, and its tween is replayed from the beginning.
        // FlashFinish hides the object once the tween finishes.
        UISprite sprite = animation.GetComponent<UISprite>();      
        sprite.color = Color.white;
        sprite.alpha = 0;
        NGUITools.SetActive(animation,true);       
        UITweener tween = animation.GetComponent<UITweener>();
        if(tween!=null)
        {
        tween.ResetToBeginning();
            tween.PlayForward(); 
            EventDelegate.Add(tween.onFinished, FlashFinish);
        }
    }

    void FlashFinish()
    {
        NGUITools.SetActive(animation, false);       
    }
}
