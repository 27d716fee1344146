/*
 * Exit confirmation dialog. Start runs ShowExitScreen, which asks GameManger whether a full-screen
 * item is ready. ClickYes saves and quits. ClickNo and ClickMoreGame disable the full-screen exit,
 * destroy the dialog and remove it as dialog 6.
 */
using UnityEngine;

public class UICloseDialog : MonoBehaviour
{

    /// <summary>
    /// -1 while the dialog reacts to Escape. CloseScreen sets it to 0, after which Update ignores
    /// input.
    /// </summary>
    private int mCurState = -1;
    private float mTime = 0;
    private bool mFlag = false;


    public void ClickMoreGame()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFullScreenExit();
        Destroy(gameObject);
        SingletonUnity<MenuUIManager>.Instance.RemoveDialog(6);
        SingletonDontDestoryUnity<GameManger>.Instance.DirectToMoreGame();
    }

    public void ClickNo()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.DisableFullScreenExit();
        Destroy(gameObject);
        SingletonUnity<MenuUIManager>.Instance.RemoveDialog(6);
    }

    public void ClickYes()
    {
        // The notification, the download cancel and the save all run before Application.Quit.
        SingletonDontDestoryUnity<GameManger>.Instance.RegisterLocalNotification();
        SingletonDontDestoryUnity<DownLoadManager>.Instance.CancelAllDownload();
        PlayerDataManager.Save();
        Application.Quit();
    }

    public void CloseScreen()
    {
        mCurState = 0;
    }

    private void ShowExitScreen()
    {
        mFlag = SingletonDontDestoryUnity<GameManger>.Instance.IsFulScreenSmallReady();
        mCurState = -1;
        mTime = 0;
    }
    // Use this for initialization
    void Start()
    {
        gameObject.name = "UICloseDialog";
        ShowExitScreen();
    }

    // Update is called once per frame
    void Update()
    {
        if (mCurState == 0)
        {
            return;
        }
        else
        {
            // Escape acts as No only when the full-screen flag read at start was false.
            if (!mFlag && Input.GetKeyDown(KeyCode.Escape))
            {
                ClickNo();
            }
        }
    }
}
