/*
 * Gives a snake its AI by picking a numeric behaviour id, filling an FSMSystem with state objects
 * built for that id, and ticking that system each frame while allowed. Awake caches the SnakeHead
 * from the same GameObject and its isPlayer flag, and makes sure fsmSys exists. SetAIType must
 * come after Awake, because every builder reads snakeHead and adds to fsmSys. SetAIType first
 * calls ClearStates, then one _SetAITypeN method constructs states, tunes them with setters and
 * registers each one with AddState. Update passes snakeHead to fsmSys.Update each frame unless
 * Disable has turned the local flag off or the LevelManager singleton reports a pause.
 */
using UnityEngine;


/// <summary>
/// Attach this to a GameObject that also carries a SnakeHead. Awake reads snakeHead.isPlayer right
/// after GetComponent, so without that component it fails on that read. The _SetAITypeN builders
/// are public and can be called directly, but then ClearStates is not run before them.
/// </summary>
public class AIControl : MonoBehaviour
{
    /// <summary>
    /// Found once in Awake and passed into every state constructor and to fsmSys.Update, so all
    /// states act on the same snake.
    /// </summary>
    private SnakeHead snakeHead;
    /// <summary>
    /// Copied from snakeHead.isPlayer once in Awake, so later changes to the SnakeHead's flag are
    /// not seen here. Only the FSMStateCompeteEat constructors receive it.
    /// </summary>
    private bool isPlayer;
    /// <summary>
    /// Starts true, so a configured snake acts from its first frame. Disable and Enable flip only
    /// this flag and leave the registered states in place.
    /// </summary>
    private bool aiEnabled = true;
    /// <summary>
    /// Public, so another object may assign it before Awake. Awake keeps that instance and creates
    /// one only when the field is null. GetFSMSys hands out this same reference.
    /// </summary>
    public FSMSystem fsmSys;


    private void Awake()
    {
        snakeHead = GetComponent<SnakeHead>();
        isPlayer = snakeHead.isPlayer;
        // An instance assigned before Awake is kept. Otherwise a new FSMSystem is made here, so
        // builders and Update that run after Awake have an object to work with.
        if (fsmSys == null)
        {
            fsmSys = new FSMSystem();
        }
    }

    /// <summary>
    /// Gives callers the live state machine that Update ticks, so anything they do through it
    /// changes what this snake runs.
    /// </summary>
    public FSMSystem GetFSMSys()
    {
        return fsmSys;
    }

    /// <summary>
    /// Stops Update from ticking the machine but removes nothing. The states stay registered until
    /// ClearStates or SetAIType runs.
    /// </summary>
    public void Disable()
    {
        aiEnabled = false;
    }

    /// <summary>
    /// Resumes ticking the same state set that was in place when Disable was called, without
    /// rebuilding or resetting any state.
    /// </summary>
    public void Enable()
    {
        aiEnabled = true;
    }

    /// <summary>
    /// Delegates to FSMSystem.ClearAllState. SetAIType calls it before every build, including for
    /// ids that have no case.
    /// </summary>
    public void ClearStates()
    {
        fsmSys.ClearAllState();
    }

    void Update()
    {
        // Both the local flag and the global pause must allow a tick. LevelManager is looked up
        // through UnitySingletonPersistent every frame rather than cached, so an instance has to
        // be reachable whenever this component updates.
        if (aiEnabled && (!UnitySingletonPersistent<LevelManager>.Instance.isPaused))
        {
            fsmSys.Update(snakeHead);
        }
    }

	/// <summary>
	/// Rebuilds the snake's behaviour for a numeric id. For example, SetAIType(203) clears the
	/// machine, then _SetAIType203 registers eight tuned states. For an id with no case, such as 20
	/// or 106, the machine is cleared and nothing is added.
	/// </summary>
	public void SetAIType(int _aiType)
    {
        // Runs before the switch, so the chosen builder adds to the machine only after
        // ClearAllState has run on it.
        ClearStates();
        // Ids come in groups: 0–19, 101–105, 111–116, 201–206 and 301–305. Numbers in the gaps
        // between these groups have no case.
        switch (_aiType)
        {
            case 0:
                _SetAIType0();
                break;
            case 1:
                _SetAIType1();
                break;
            case 2:
                _SetAIType2();
                break;
            case 3:
                _SetAIType3();
                break;
            case 4:
                _SetAIType4();
                break;
            case 5:
                _SetAIType5();
                break;
            case 6:
                _SetAIType6();
                break;
            case 7:
                _SetAIType7();
                break;
            case 8:
                _SetAIType8();
                break;
            case 9:
                _SetAIType9();
                break;
            case 10:
                _SetAIType10();
                break;
            case 11:
                _SetAIType11();
                break;
            case 12:
                _SetAIType12();
                break;
            case 13:
                _SetAIType13();
                break;
            case 14:
                _SetAIType14();
                break;
            case 15:
                _SetAIType15();
                break;
            case 16:
                _SetAIType16();
                break;
            case 17:
                _SetAIType17();
                break;
            case 18:
                _SetAIType18();
                break;
            case 19:
                _SetAIType19();
                break;
            case 101:
                _SetAIType101();
                break;
            case 102:
                _SetAIType102();   
                break;
            case 103:
                _SetAIType103();   
                break;
            case 104:
                _SetAIType104();   
                break;
            case 105:
                _SetAIType105();   
                break;
            case 111:
                _SetAIType111();   
                break;
            case 112:
                _SetAIType112();   
                break;
            case 113:
                _SetAIType113();   
                break;
            case 114:
                _SetAIType114();   
                break;
            case 115:
                _SetAIType115();               
                break;                
            case 116:
                _SetAIType116();               
                break;   
            case 201:
                _SetAIType201();   
                break;
            case 202:
                _SetAIType202();   
                break;
            case 203:
                _SetAIType203();   
                break;
            case 204:
                _SetAIType204();   
                break;
            case 205:
                _SetAIType205();   
                break;
             case 206:
                _SetAIType206();   
                break;
            case 301:
                _SetAIType301();   
                break;
            case 302:
                _SetAIType302();   
                break;
            case 303:
                _SetAIType303();   
                break;
            case 304:
                _SetAIType304();   
                break;
            case 305:
                _SetAIType305();   
                break;
            // An unknown id does nothing further, leaving the machine as ClearStates left it. No
            // error or log is raised here.
            default:
				break;
        }
    }  

    /// <summary>
    /// Adds wander, eat and avoidance states. Only avoidance gets an explicit value, 150 for its
    /// check radius; the other two keep whatever defaults their constructors set.
    /// </summary>
    public void _SetAIType0()
    {
        
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);        

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(150.0f);
        fsmSys.AddState(mAvoidance);
    }
    /// <summary>
    /// Registers the same three states with the same 150 avoidance value as type 0, so ids 0 and 1
    /// build identical machines.
    /// </summary>
    public void _SetAIType1()
    {
        
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);        

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(150.0f);
        fsmSys.AddState(mAvoidance);
    }
    /// <summary>
    /// Adds competing for food to type 0's set and tightens the values. Every state gets 75 through
    /// SetAvoidanceCheckRadius, and all but avoidance get 120 through SetCompeteEatView. Each state
    /// receives a value only through its own setter call, so changing one number means editing it
    /// on every state that uses it.
    /// </summary>
    public void _SetAIType2()
    {

        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetAvoidanceCheckRadius(75.0f);
        mWander.SetCompeteEatView(120.0f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetAvoidanceCheckRadius(75.0f);
        mToEat.SetCompeteEatView(120.0f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(75.0f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetAvoidanceCheckRadius(75.0f);
        mCompeteEat.SetCompeteEatView(120.0f);
        fsmSys.AddState(mCompeteEat);
    }
    /// <summary>
    /// Sets up orbit-style behaviour around a point fixed at the moment this method runs. The
    /// centre is 80 to the left of the snake on x, at the same y, with z forced to 0. For example,
    /// a snake at (300, 50, 5) gets the centre (220, 50, 0). The same 80 is passed as the third
    /// argument. Wander and avoidance are added after it with default values.
    /// </summary>
    public void _SetAIType3()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(snakeHead.transform.position.x - 80.0f, snakeHead.transform.position.y, 0), 80.0f);
        fsmSys.AddState(mAround);

        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);
    }
    /// <summary>
    /// Type 0's three states plus competing for food, all with constructor defaults. No value is
    /// tuned.
    /// </summary>
    public void _SetAIType4()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);
        
        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
    }
    /// <summary>
    /// Type 4 plus power-up pursuit, still with no tuned values.
    /// </summary>
    public void _SetAIType5()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);
    }
    /// <summary>
    /// Type 5's five states. The first four get 90 for the avoidance check radius, and wander, eat
    /// and compete-eat get 100 for the compete-eat view. The pursuit state keeps its defaults.
    /// </summary>
    public void _SetAIType6()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
		mWander.SetAvoidanceCheckRadius(90.0f);
        mWander.SetCompeteEatView(100.0f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetAvoidanceCheckRadius(90.0f);
        mToEat.SetCompeteEatView(100.0f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(90.0f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetAvoidanceCheckRadius(90.0f);
        mCompeteEat.SetCompeteEatView(100.0f);
        fsmSys.AddState(mCompeteEat);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);
    }
    /// <summary>
    /// Full combat set with defaults: type 5 plus attack, escape and revenge. The attack
    /// constructor takes 20.0f, the same value every builder in this class passes to it.
    /// </summary>
    public void _SetAIType7()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        fsmSys.AddState(mRevenge);
    }
    /// <summary>
    /// Type 0's three states plus a guard state, all untuned.
    /// </summary>
    public void _SetAIType8()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateGuard mGuard = new FSMStateGuard(snakeHead);
        fsmSys.AddState(mGuard);
    }
    /// <summary>
    /// Types 9 to 18 each register a single FSMStateAround and nothing else, so no wander, eat or
    /// avoidance state runs for them. Their centres are fixed world points, not taken from the
    /// snake: 9/10 use the origin, 11/12 use (1000, 1000), 13/14 use (-1000, -1000), 15/16 use
    /// (1000, -1000) and 17/18 use (-1000, 1000). Within each pair, the lower id passes 200 and the
    /// higher id passes 350 as the last argument.
    /// </summary>
    public void _SetAIType9()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(0, 0, 0), 200.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType10()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(0, 0, 0), 350.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType11()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(1000, 1000, 0), 200.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType12()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(1000, 1000, 0), 350.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType13()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(-1000, -1000, 0), 200.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType14()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(-1000, -1000, 0), 350.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType15()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(1000, -1000, 0), 200.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType16()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(1000, -1000, 0), 350.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType17()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(-1000, 1000, 0), 200.0f);
        fsmSys.AddState(mAround);
    }
    public void _SetAIType18()
    {
        FSMStateAround mAround = new FSMStateAround(snakeHead, new Vector3(-1000, 1000, 0), 350.0f);
        fsmSys.AddState(mAround);
    }
    /// <summary>
    /// Largest set in the 0–19 range: type 7's eight states plus approach and assist-attack, ten in
    /// all. None is tuned apart from the attack constructor's 20.0f.
    /// </summary>
    public void _SetAIType19()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        fsmSys.AddState(mRevenge);

        FSMStateApproach mApproach = new FSMStateApproach(snakeHead);
        fsmSys.AddState(mApproach);

        FSMStateAssistAttack mAssistAttack = new FSMStateAssistAttack(snakeHead);
        fsmSys.AddState(mAssistAttack);
    }
    /// <summary>
    /// Registers only wander and eat. It is the one builder that adds a wander state without also
    /// adding an avoidance state.
    /// </summary>
    public void _SetAIType101()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);
    }
    /// <summary>
    /// Type 2's four states with 75 as the avoidance check radius on each. No compete-eat view is
    /// set, so every state keeps its own default for it.
    /// </summary>
    public void _SetAIType102()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetAvoidanceCheckRadius(75);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetAvoidanceCheckRadius(75);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(75);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetAvoidanceCheckRadius(75);
        fsmSys.AddState(mCompeteEat);
    }
    /// <summary>
    /// Type 4's four states plus attack. Nothing is tuned beyond the attack constructor's argument.
    /// </summary>
    public void _SetAIType103()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);
    }
    /// <summary>
    /// Type 4's states with one change: the eat state gets SetHighSpeed("yes"). The eat state's
    /// high-speed setter takes a string, while the wander and avoidance states take a bool.
    /// </summary>
    public void _SetAIType104()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
    }
    /// <summary>
    /// Type 104 plus SetHighSpeed(true) on wander.
    /// </summary>
    public void _SetAIType105()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetHighSpeed(true);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
    }
    /// <summary>
    /// Fast wander and eat as in type 105, plus power-up pursuit and escape. All six states get 140
    /// through SetEscapeEnclosedDegree.
    /// </summary>
    public void _SetAIType111()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetHighSpeed(true);
        mWander.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mCompeteEat);
        
        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mPursuitPowerUps);

        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mEscape);
    }
    /// <summary>
    /// Like type 111, but an approach state takes the place of power-up pursuit. The approach state
    /// is the only state here that does not get 140.
    /// </summary>
    public void _SetAIType112()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetHighSpeed(true);
        mWander.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mCompeteEat);
        
        FSMStateApproach mApproach = new FSMStateApproach(snakeHead);
        fsmSys.AddState(mApproach);

        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mEscape);
    }
    /// <summary>
    /// Type 7's eight states with high speed turned on for wander and eat. Nothing else is tuned.
    /// </summary>
    public void _SetAIType113()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetHighSpeed(true);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        fsmSys.AddState(mRevenge);
    }
    /// <summary>
    /// Type 111's six states, each with 140, plus an attack state added right after eat. The eat
    /// state also gets 1.4 through SetAttackBodyRatio; that ratio goes to the eat state, not to the
    /// attack state.
    /// </summary>
    public void _SetAIType114()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetHighSpeed(true);        
        mWander.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAttackBodyRatio(1.4f);                
        mToEat.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mToEat);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mCompeteEat);
        
        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(140f);
        fsmSys.AddState(mEscape);
    }
    /// <summary>
    /// Largest set in the 100 range, with ten states. It follows type 114's layout with 130 instead
    /// of 140 and a ratio of 1.2, and adds revenge, approach and assist-attack. Assist-attack gets
    /// its own values: 50 for the avoidance check radius and 300 for the enclosed degree. Revenge
    /// and approach are left untuned.
    /// </summary>
    public void _SetAIType115()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetHighSpeed(true);
        mWander.SetEscapeEnclosedDegree(130f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAttackBodyRatio(1.2f);
        mToEat.SetEscapeEnclosedDegree(130f);
        fsmSys.AddState(mToEat);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetEscapeEnclosedDegree(130f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetEscapeEnclosedDegree(130f);
        fsmSys.AddState(mCompeteEat);
        
        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetEscapeEnclosedDegree(130f);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(130f);
        fsmSys.AddState(mEscape);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        fsmSys.AddState(mRevenge);

        FSMStateApproach mApproach = new FSMStateApproach(snakeHead);
        fsmSys.AddState(mApproach);
        
        FSMStateAssistAttack mAssistAttack = new FSMStateAssistAttack(snakeHead);
        mAssistAttack.SetAvoidanceCheckRadius(50.0f);
        mAssistAttack.SetEscapeEnclosedDegree(300f);
        fsmSys.AddState(mAssistAttack);
    }
    /// <summary>
    /// Builds the same eight states with the same settings as type 113.
    /// </summary>
    public void _SetAIType116()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);
        mWander.SetHighSpeed(true);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        fsmSys.AddState(mRevenge);
    }
    /// <summary>
    /// Slow, power-up-focused set with no compete-eat state. High speed is off for wander (false)
    /// and eat ("no"). All four states get 70 as the avoidance check radius, wander and eat get 500
    /// as the power-up snake view, and the pursuit state gets 20 as its give-up time.
    /// </summary>
    public void _SetAIType201()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);

        mWander.SetHighSpeed(false);
        mWander.SetAvoidanceCheckRadius(70f);
        mWander.SetPowerUpSnakeView(500f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("no");
        mToEat.SetAvoidanceCheckRadius(70f);
        mToEat.SetPowerUpSnakeView(500f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(70f);
        fsmSys.AddState(mAvoidance);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetAvoidanceCheckRadius(70f);
        mPursuitPowerUps.SetPowerUpGiveUpTime(20);
        fsmSys.AddState(mPursuitPowerUps);
    }
    /// <summary>
    /// Slow four-state set. Compete-eat uses 190 for its avoidance check radius while the other
    /// three states use 110. Every state except avoidance gets 50 as the compete-eat view.
    /// </summary>
    public void _SetAIType202()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(false);
        mWander.SetCompeteEatView(50f);
        mWander.SetAvoidanceCheckRadius(110f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("no");
        mToEat.SetCompeteEatView(50f);
        mToEat.SetAvoidanceCheckRadius(110f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(110f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetCompeteEatView(50f);
        mCompeteEat.SetAvoidanceCheckRadius(190f);
        fsmSys.AddState(mCompeteEat);
    }
    /// <summary>
    /// Eight tuned states that draw on these values: 110 for avoidance radius, 70 for compete-eat
    /// view, 100 for power-up snake view and 280 for enclosed degree. Compete-eat uses 190 and
    /// revenge uses 60 for the radius instead. Wander passes false to SetHighSpeed while eat passes
    /// "random". Eat also gets 2.2 as the attack body ratio, and the pursuit state gets a give-up
    /// time of 3. The attack state gets no enclosed degree.
    /// </summary>
    public void _SetAIType203()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(false);
        mWander.SetAvoidanceCheckRadius(110f);
        mWander.SetCompeteEatView(70f);
        mWander.SetPowerUpSnakeView(100f);
        mWander.SetEscapeEnclosedDegree(280f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("random");
        mToEat.SetAvoidanceCheckRadius(110f);
        mToEat.SetCompeteEatView(70f);
        mToEat.SetPowerUpSnakeView(100f);
        mToEat.SetAttackBodyRatio(2.2f);
        mToEat.SetEscapeEnclosedDegree(280f);
        fsmSys.AddState(mToEat);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        mAttack.SetAvoidanceCheckRadius(110f);
        mAttack.SetCompeteEatView(70f);
        mAttack.SetPowerUpSnakeView(100f);
        fsmSys.AddState(mAttack);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(110f);
        mAvoidance.SetEscapeEnclosedDegree(280f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetAvoidanceCheckRadius(190f);
        mCompeteEat.SetCompeteEatView(70f);
        mCompeteEat.SetPowerUpSnakeView(100f);
        mCompeteEat.SetEscapeEnclosedDegree(280f);
        fsmSys.AddState(mCompeteEat);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        mRevenge.SetAvoidanceCheckRadius(60f);
        mRevenge.SetEscapeEnclosedDegree(280f);
        fsmSys.AddState(mRevenge);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetAvoidanceCheckRadius(110f);
        mPursuitPowerUps.SetPowerUpGiveUpTime(3);
        mPursuitPowerUps.SetEscapeEnclosedDegree(280f);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(280f);
        fsmSys.AddState(mEscape);
    }
    /// <summary>
    /// Same eight-state layout as type 203, with 120 for the radius, 130 for compete-eat view, 400
    /// for power-up snake view and 210 for enclosed degree. It also differs from 203 in these ways:
    /// eat passes "yes" rather than "random", the ratio is 1.4, compete-eat's radius is 110,
    /// revenge uses 50 and the give-up time is 15.
    /// </summary>
    public void _SetAIType204()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(false);
		mWander.SetAvoidanceCheckRadius(120f);
        mWander.SetCompeteEatView(130f);
        mWander.SetPowerUpSnakeView(400f);
        mWander.SetEscapeEnclosedDegree(210f);;
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAvoidanceCheckRadius(120f);
        mToEat.SetCompeteEatView(130f);
        mToEat.SetPowerUpSnakeView(400f);
        mToEat.SetAttackBodyRatio(1.4f);
        mToEat.SetEscapeEnclosedDegree(210f);
        fsmSys.AddState(mToEat);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        mAttack.SetAvoidanceCheckRadius(120f);
        mAttack.SetCompeteEatView(130f);
        mAttack.SetPowerUpSnakeView(400f);
        fsmSys.AddState(mAttack);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(120f);
        mAvoidance.SetEscapeEnclosedDegree(210f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetAvoidanceCheckRadius(110f);
        mCompeteEat.SetCompeteEatView(130f);
        mCompeteEat.SetPowerUpSnakeView(400f);
        mCompeteEat.SetEscapeEnclosedDegree(210f);
        fsmSys.AddState(mCompeteEat);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        mRevenge.SetAvoidanceCheckRadius(50f);
        mRevenge.SetEscapeEnclosedDegree(210f);
        fsmSys.AddState(mRevenge);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetAvoidanceCheckRadius(120f);
        mPursuitPowerUps.SetPowerUpGiveUpTime(15);
        mPursuitPowerUps.SetEscapeEnclosedDegree(210f);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(210f);
        fsmSys.AddState(mEscape);
    }
    /// <summary>
    /// Type 204's layout, now fast on wander as well as eat. It uses 160 for the radius, 95 for
    /// compete-eat view, 250 for power-up snake view, 135 for enclosed degree and 1.7 for the
    /// ratio. Compete-eat uses 150 and revenge uses 40 for the radius, and the give-up time is 10.
    /// </summary>
    public void _SetAIType205()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(true);
		mWander.SetAvoidanceCheckRadius(160f);
        mWander.SetCompeteEatView(95f);
        mWander.SetPowerUpSnakeView(250f);
        mWander.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAvoidanceCheckRadius(160f);
        mToEat.SetCompeteEatView(95f);
        mToEat.SetPowerUpSnakeView(250f);
        mToEat.SetAttackBodyRatio(1.7f);
        mToEat.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mToEat);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        mAttack.SetAvoidanceCheckRadius(160f);
        mAttack.SetCompeteEatView(95f);
        mAttack.SetPowerUpSnakeView(250f);
        fsmSys.AddState(mAttack);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(160f);
        mAvoidance.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetAvoidanceCheckRadius(150f);
        mCompeteEat.SetCompeteEatView(95f);
        mCompeteEat.SetPowerUpSnakeView(250f);
        mCompeteEat.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mCompeteEat);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        mRevenge.SetAvoidanceCheckRadius(40f);
        mRevenge.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mRevenge);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetAvoidanceCheckRadius(160f);
        mPursuitPowerUps.SetPowerUpGiveUpTime(10f);
        mPursuitPowerUps.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mEscape);
    }
    /// <summary>
    /// Type 205 with three changes. The power-up snake view is 550 instead of 250 on every state
    /// that receives it. The avoidance state also gets SetHighSpeed(true). snakeHead.bEggFirst is
    /// set to true.
    /// </summary>
    public void _SetAIType206()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(true);
		mWander.SetAvoidanceCheckRadius(160f);
        mWander.SetCompeteEatView(95f);
        mWander.SetPowerUpSnakeView(550f);
        mWander.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAvoidanceCheckRadius(160f);
        mToEat.SetCompeteEatView(95f);
        mToEat.SetPowerUpSnakeView(550f);
        mToEat.SetAttackBodyRatio(1.7f);
        mToEat.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mToEat);

        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        mAttack.SetAvoidanceCheckRadius(160f);
        mAttack.SetCompeteEatView(95f);
        mAttack.SetPowerUpSnakeView(550f);
        fsmSys.AddState(mAttack);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        mAvoidance.SetAvoidanceCheckRadius(160f);
        mAvoidance.SetEscapeEnclosedDegree(135f);
        mAvoidance.SetHighSpeed(true);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        mCompeteEat.SetAvoidanceCheckRadius(150f);
        mCompeteEat.SetCompeteEatView(95f);
        mCompeteEat.SetPowerUpSnakeView(550f);
        mCompeteEat.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mCompeteEat);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        mRevenge.SetAvoidanceCheckRadius(40f);
        mRevenge.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mRevenge);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        mPursuitPowerUps.SetAvoidanceCheckRadius(160f);
        mPursuitPowerUps.SetPowerUpGiveUpTime(10f);
        mPursuitPowerUps.SetEscapeEnclosedDegree(135f);
        // Written on the SnakeHead itself rather than on a state. No code in this class sets it
        // back, so it stays true after a later SetAIType call with another id. It is assigned
        // before the pursuit state is registered, but the assignment does not use that state.
        snakeHead.bEggFirst = true; 
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        mEscape.SetEscapeEnclosedDegree(135f);
        fsmSys.AddState(mEscape);
    }
    /// <summary>
    /// Fast wander and eat with compete-eat, power-up pursuit, escape and revenge, all untuned.
    /// Unlike types 113 and 116, it has no attack state.
    /// </summary>
    public void _SetAIType301()
    {                
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(true);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);

        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        fsmSys.AddState(mRevenge);
    }
    /// <summary>
    /// Type 301 plus an attack state, with 1.3 as the eat state's attack body ratio.
    /// </summary>
    public void _SetAIType302()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(true);
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAttackBodyRatio(1.3f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateRevenge mRevenge = new FSMStateRevenge(snakeHead);
        fsmSys.AddState(mRevenge);
    }
    /// <summary>
    /// Like type 302, but the ratio is 1.2 and an approach state takes the place of revenge.
    /// </summary>
    public void _SetAIType303()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(true);        
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAttackBodyRatio(1.2f);        
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateApproach mApproach = new FSMStateApproach(snakeHead);
        fsmSys.AddState(mApproach);
    }
    /// <summary>
    /// Type 303 plus assist-attack, with 50 as its avoidance check radius. Assist-attack is
    /// registered before approach.
    /// </summary>
    public void _SetAIType304()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(true);        
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAttackBodyRatio(1.2f);        
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateAssistAttack mAssistAttack = new FSMStateAssistAttack(snakeHead);
        mAssistAttack.SetAvoidanceCheckRadius(50f);
        fsmSys.AddState(mAssistAttack);

        FSMStateApproach mApproach = new FSMStateApproach(snakeHead);
        fsmSys.AddState(mApproach);
    }
    /// <summary>
    /// Type 304's layout, with a kill-big state in place of approach. Wander and eat get 480
    /// through SetApproachDistance. No FSMStateApproach is registered for this id.
    /// </summary>
    public void _SetAIType305()
    {
        FSMStateWander mWander = new FSMStateWander(snakeHead);        
        mWander.SetHighSpeed(true);      
        mWander.SetApproachDistance(480f);  
        fsmSys.AddState(mWander);

        FSMStateToEat mToEat = new FSMStateToEat(snakeHead);
        mToEat.SetHighSpeed("yes");
        mToEat.SetAttackBodyRatio(1.2f);        
        mToEat.SetApproachDistance(480f);
        fsmSys.AddState(mToEat);

        FSMStateAvoidance mAvoidance = new FSMStateAvoidance(snakeHead);
        fsmSys.AddState(mAvoidance);

        FSMStateCompeteEat mCompeteEat = new FSMStateCompeteEat(snakeHead, isPlayer);
        fsmSys.AddState(mCompeteEat);
        
        FSMStateAttack mAttack = new FSMStateAttack(snakeHead, 20.0f);
        fsmSys.AddState(mAttack);

        FSMStatePursuitPowerUps mPursuitPowerUps = new FSMStatePursuitPowerUps(snakeHead);
        fsmSys.AddState(mPursuitPowerUps);
        
        FSMStateEscape mEscape = new FSMStateEscape(snakeHead);
        fsmSys.AddState(mEscape);

        FSMStateAssistAttack mAssistAttack = new FSMStateAssistAttack(snakeHead);
        mAssistAttack.SetAvoidanceCheckRadius(50f);
        fsmSys.AddState(mAssistAttack);

        FSMStateKillBig mKillBig = new FSMStateKillBig(snakeHead);
        fsmSys.AddState(mKillBig);
    }

}
