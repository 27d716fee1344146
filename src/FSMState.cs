/// <summary>
/// 状态机状态
/// </summary>
/// <typeparam name="T"></typeparam>
public class FSMState<T>
{
    T baseObject;
    StateMachine<T> stateMachine;
    /// <summary>
    /// One shared instance per type T, created on first use of Instance.
    /// </summary>
    static FSMState<T> mInstance;

    /// <summary>
    /// 清除引用实例
    /// </summary>
    public static void ClearInstance()
    {
        FSMState<T>.mInstance = null;
    }

    /// <summary>
    /// 引用实例是否被引用
    /// </summary>
    public static bool Exists
    {
        get
        {
            return !(FSMState<T>.mInstance == null);
        }
    }

    /// <summary>
    /// 单件，实例化状态
    /// </summary>
    public static FSMState<T> Instance
    {
        get
        {
            if (FSMState<T>.mInstance == null)
            {
                FSMState<T>.mInstance = new FSMState<T>();
            }
            return FSMState<T>.mInstance;
        }
    }

    /// <summary>
    /// 状态对象
    /// </summary>
    public T Owner
    {
        get
        {
            return this.baseObject;
        }
        set
        {
            this.baseObject = value;
        }
    }

    /// <summary>
    /// 状态机
    /// </summary>
    public StateMachine<T> Machine
    {
        get
        {
            return this.stateMachine;
        }
        set
        {
            this.stateMachine = value;
        }
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    /// <param name="stateId"></param>
    public virtual void Enter(int stateId)
    {
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    /// <param name="stateId"></param>
    /// <param name="args"></param>
    public virtual void Enter(int stateId, params object[] args)
    {
    }

    /// <summary>
    /// 退出状态
    /// </summary>
    /// <param name="stateId"></param>
    public virtual void Exit(int stateId)
    {
    }

    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="requestId">请求ID</param>
    /// <param name="args">参数</param>
    public virtual void Notify(int requestId, params object[] args)
    {
    }

    /// <summary>
    /// 请求切换状态
    /// </summary>
    /// <param name="stateId"></param>
    public void SetState(int stateId)
    {
        // Machine must be assigned before a state switch is asked for.
        Machine.SetState(stateId);
    }

    /// <summary>
    /// 请求切换状态
    /// </summary>
    /// <param name="stateId"></param>
    /// <param name="args"></param>
    public void SetState(int stateId, params object[] args)
    {
        Machine.SetState(stateId, args);
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public virtual void Update()
    {
    }
}
