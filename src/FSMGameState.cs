/*
 * Base for one game state: keeps its owning machine and state type, offers optional enter/exit
 * hooks, requires Update.
 */
using UnityEngine;

public abstract class FSMGameState {
    public FSMGameStateSystem fsmSys;       /* 所属ステートマシン */


    protected GAMESTATETYPE stateType;      /* ゲームシーンタイプ */

    public GAMESTATETYPE StateType {
        get {
            return stateType;
        }
    }

    public virtual void OnEnter() {
    }

    public virtual void OnExit() {
    }

    public abstract void Update();
}
