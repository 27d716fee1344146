/// <summary>
/// Runs one FSMState of its owner at a time. States are kept by id; SetState exits the current
/// state with the next id, then enters the new one with the previous id (-1 before the first
/// switch), handing it the arguments when there are any.
/// </summary>
/// <typeparam name="T"></typeparam>
public class StateMachine<T>
{
    private T owner;
    private FSMState<T>[] states;
    private FSMState<T> currentState;
    private int currentStateId = -1;

    public StateMachine(T owner, int stateCount)
    {
        this.owner = owner;
        this.states = new FSMState<T>[stateCount];
    }

    /// <summary>
    /// Registers state under stateId, which must be below the count given to the constructor.
    /// </summary>
    public void AddState(FSMState<T> state, int stateId)
    {
        state.Owner = this.owner;
        state.Machine = this;
        this.states[stateId] = state;
    }

    public void SetState(int stateId)
    {
        this.SetState(stateId, null);
    }

    /// <summary>
    /// With no arguments (null or empty) the new state gets Enter(previousId), otherwise
    /// Enter(previousId, args).
    /// </summary>
    public void SetState(int stateId, params object[] args)
    {
        int previousStateId = this.currentStateId;
        if (this.currentState != null)
        {
            this.currentState.Exit(stateId);
        }
        this.currentStateId = stateId;
        this.currentState = this.states[stateId];
        if (args == null || args.Length == 0)
        {
            this.currentState.Enter(previousStateId);
        }
        else
        {
            this.currentState.Enter(previousStateId, args);
        }
    }

    public void Update()
    {
        if (this.currentState != null)
        {
            this.currentState.Update();
        }
    }

    /// <summary>
    /// Id of the current state, -1 before the first SetState.
    /// </summary>
    public int CurrentStateId
    {
        get
        {
            return this.currentStateId;
        }
    }
}
