/*
 * Builds the game's state machine when the component starts, registers each game state with it,
 * and hands every frame's update to whichever state is current. Other code reaches the machine
 * through GetGameStateSystem.
 */
using UnityEngine;

public class StateManager : UnitySingletonPersistent<StateManager>
{
	FSMGameStateSystem fsmGameStateSys;

	public void Init()
	{

	}

	private void Start()
    {
		fsmGameStateSys = new FSMGameStateSystem();

        fsmGameStateSys.AddState(new GameStateMainMenu());
        fsmGameStateSys.AddState(new GameStateCreatePlayer());
		fsmGameStateSys.AddState(new GameStateEnterName(UIManager.Instance.enterName_Input));
        fsmGameStateSys.AddState(new GameStateShowVideo());
        fsmGameStateSys.AddState(new GameStatePlayLevel());
        fsmGameStateSys.AddState(new GameStatePopMenu());
        fsmGameStateSys.AddState(new GameStateOption());
        fsmGameStateSys.AddState(new GameStateHelp());
        fsmGameStateSys.AddState(new GameStateConfirm());
        fsmGameStateSys.AddState(new GameStateCutSceneSuccess());
        fsmGameStateSys.AddState(new GameStateCutSceneRetry());
        fsmGameStateSys.AddState(new GameStateRetry());
        fsmGameStateSys.AddState(new GameStateScore());
        fsmGameStateSys.AddState(new GameStateCredits());
        fsmGameStateSys.AddState(new GameStateEggLevelEndMessage());
        fsmGameStateSys.AddState(new GameStateTeamModeEndMessage());

        // The main menu, added first, is already current but was never entered, so this call runs
        // its OnExit and then its OnEnter.
        fsmGameStateSys.ChangeState(GAMESTATETYPE.GameStateMainMenu);
    }

	/// <summary>
	/// Returns null if called before Start has run.
	/// </summary>
	public FSMGameStateSystem GetGameStateSystem()
	{
		return fsmGameStateSys;
	}

    private void Update()
    {
        fsmGameStateSys.Update();
	}
}
