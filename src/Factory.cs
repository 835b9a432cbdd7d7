/*
 * Per-frame game loop driver. In the pop menu state, releasing Escape resumes play; in the play
 * state, unless paused, it handles keys, asks GameManager to spread candy every 0.5 seconds when
 * it reports a need, and lets it recreate relive snakes every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Factory : MonoBehaviour {

    FSMGameStateSystem stateSystem;

    /// <summary>
    /// Starts active; its time only advances while the level plays unpaused.
    /// </summary>
    public TimedTask2 spreadCandy = new TimedTask2(true, 0.5f);
    
    // Use this for initialization
    void Start() {
        stateSystem = UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem();
    }

    // Update is called once per frame
    void Update() {
        if (stateSystem.CurrentStateType == GAMESTATETYPE.GameStatePopMenu)
        {           
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                //玩法邏輯
                stateSystem.ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            }
        }
        else if (stateSystem.CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {

            if(UnitySingletonPersistent<LevelManager>.Instance.isPaused)
            {
                return;
            }

            //User Input
            UserInput();

            if (spreadCandy.GetActive())
            {
                spreadCandy.AddTime();
                if (spreadCandy.IsTimeUp())
                {
                    // Reset before the check, so the next spread waits a full 0.5 seconds whether
                    // or not candy was spread.
                    spreadCandy.Reset();
                    if (UnitySingletonPersistent<GameManager>.Instance.IsNeedCandy())
                    {
                        UnitySingletonPersistent<GameManager>.Instance.AutoSpreadCandy(UnitySingletonPersistent<LevelManager>.Instance.candySpeed);
                    }                  
                }
            }

            UnitySingletonPersistent<GameManager>.Instance.AutoCreateReliveSnake();
                     
        }
    }

    public void UserInput()
    {
        // Escape or right mouse release opens the pop menu, except in demo mode.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetMouseButtonUp(1))
        {
            if(!UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode)
            {
                UnitySingletonPersistent<UIManager>.Instance.PopMenu();
            }
        }

        // God mode only: right arrow jumps to the success cutscene, left arrow to the retry
        // cutscene.
        if (UnitySingletonPersistent<ConfigManager>.Instance.GetGodMode())
        {
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCutSceneSuccess);
            }

            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCutSceneRetry);
            }
        }
    }
}
