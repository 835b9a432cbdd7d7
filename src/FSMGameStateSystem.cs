using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FSMGameState manager system, to be used with FSMGameState class():
///
/// It allows to change, add and delete
/// FSMGameState after the game started.
/// 
/// Every FSMGameState is stored in a List<FSM_State>.
/// The <c>currentState</c> variable always holds the active FSMGameState.
/// </summary>
public class FSMGameStateSystem
{
	//List of FSMGameState
	List<FSMGameState> states;

	//Stack of gameStates
	Stack<GAMESTATETYPE> gameStateStack;

	//Current FSM state reference
	GAMESTATETYPE currentStateType;
	FSMGameState currentState;

	public FSMGameStateSystem()
	{
		states = new List<FSMGameState>();
		gameStateStack = new Stack<GAMESTATETYPE>();
	}

	/// <summary>
	/// This is the only way one can read the state from the outside, some sort of getter for this private variable
	/// </summary>
	public GAMESTATETYPE CurrentStateType
	{
		get { return currentStateType; }
	}

	public FSMGameState CurrentState
	{
		get { return currentState; }
	}

	/// <summary>
	/// This method adds a state. We check if the list is empty or not and also for duplicates
	/// </summary>
	public void AddState(FSMGameState _state)
	{
		if (states.Count == 0)
		{
			states.Add(_state);
			_state.fsmSys = this;
			// The first state added becomes current without OnEnter being called, so ChangeState
			// later runs its OnExit before it was ever entered.
			currentState = _state;
			currentStateType = _state.StateType;
			return;
		}

        // State types must be unique; a duplicate is logged and dropped, leaving the existing
        // instance registered.
        foreach (FSMGameState state in states)
		{
			if (state.StateType == _state.StateType)
			{
				Debug.LogError("FSM ERROR: Impossible to add state " + _state.StateType.ToString() +
				" because state has already been added");
				return;
			}
		}
		_state.fsmSys = this;
		states.Add(_state);
	}

	/// <summary>
	/// This method gets called when we want to delete a state, we specify the type of the state and search for it
	/// </summary>
	public void DeleteState(GAMESTATETYPE _stateType)
	{
		//Check for NullStateID
		if (_stateType == GAMESTATETYPE.NullStateType)
		{
			Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
			return;
		}

        // Removal returns at once, so the list is never modified while the enumeration continues.
        foreach (FSMGameState state in states)
		{
			if (state.StateType == _stateType)
			{
				// Deleting the current state does not clear currentState, which keeps updating
				// until the next change.
				states.Remove(state);
				return;
			}
		}

		Debug.LogError("FSM ERROR: Impossible to delete state " + _stateType.ToString() +
			". It was not on the list of states");
	}

	/// <summary>
	/// When we want to change the state, we check for the state and set the new current state to the searched one,
	/// also if its not existing we get an error message
	/// </summary>
	public void ChangeState(GAMESTATETYPE _stateType)
	{
		// Check if the GameState isin the list of GameStates
        foreach (FSMGameState state in states)
		{
			if (state.StateType == _stateType)
			{
				// Exit runs before the swap and Enter after it; with an empty list no state
				// matches, so a null currentState is never reached here.
				currentState.OnExit();
				currentStateType = _stateType;
				currentState = state;
				currentState.OnEnter();
				return;
			}
		}
		Debug.LogError(_stateType.ToString() + " does not exist.");
	}

	/// <summary>
	/// Update the <c>currentState</c> with Update() method.
	/// </summary>
	public void Update()
	{
        // Throws if no state was ever added, since currentState is still null.
        CurrentState.Update();
	}

    #region stack methods
    /// <summary>
    /// To be used to store the gameState when pause.
    /// </summary>
    public void PushState()
	{
		// The pushed type is not checked against the list; only the overload below validates it.
		gameStateStack.Push(currentStateType);
	}

	/// <summary>
	/// Push specific a gameState to the stack.
	/// </summary>
	/// <param name="_gameStateType"></param>
	public void PushState(GAMESTATETYPE _gameStateType)
	{
        foreach (FSMGameState state in states)
		{
			// Check if the _gameStateType is in the list of GameStates
			if (state.StateType == _gameStateType)
			{
				gameStateStack.Push(_gameStateType);
				return;
			}
		}
		Debug.LogError(_gameStateType.ToString() + "does not exist. Can not push to stack.");
	}

	/// <summary>
	/// Pop the top gameState of the stack, change current gameState to it.
	/// </summary>
	public void PopState()
	{
		// Pop throws on an empty stack, so each PopState needs a matching earlier push.
		ChangeState(gameStateStack.Pop());
	}
    #endregion
}
