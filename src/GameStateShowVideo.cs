/*
 * Starts a self-running demo. It sets the demo flag and hides the cursor, then selects level 101
 * and switches the state machine to the play-level state. It then opens that level with a
 * 16.5-second demo timer, fades in and logs a "showVideo" analytics event.
 */
using UnityEngine;
using UnityEngine.Analytics;

//进入关卡状态
public class GameStateShowVideo : FSMGameState
{
    public GameStateShowVideo()
    {
        this.stateType = GAMESTATETYPE.GameStateShowVideo;
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode = true;
        Cursor.visible = false;
        UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 101;
        // The two casts below assume ChangeState has already made a GameStatePlayLevel the current
        // state when it returns.
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
        ((GameStatePlayLevel)UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState).OpenLevel();
        ((GameStatePlayLevel)UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState).SetDemoTimer(true, 16.5f);
        UnitySingletonPersistent<GameManager>.Instance.DemoModeFadeIn();

        UnityEngine.Analytics.Analytics.CustomEvent("showVideo");
    }

    public override void OnExit()
    {


    }

    public override void Update()
    {

    }
 
}
