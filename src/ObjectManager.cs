/*
 * Keeps one shared supply of reusable game objects (snake heads and bodies, candies, power-ups,
 * background tiles, map markers and effects) so they can be handed out and taken back instead of
 * being created and destroyed each time. Init fills the prefab fields from Resources.
 * GetObjectFromPool first scans for an idle instance of the requested OBJECTTYPE. Only when none
 * is idle does it call FactoryCreateGameObject, which instantiates the matching prefab and
 * registers it. Each instance's groupName is the shared state: Pooled means free and Scened means
 * handed out. PushObjectToPool and ResetObjectPool return instances by marking them Pooled, hidden
 * and inactive, and nothing here destroys an instance or removes it from the lists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Derives from a generic singleton base parameterised with itself. All pool state lives in
/// instance fields, so callers must reach the same instance for the lists to be shared.
/// </summary>
public class ObjectManager : UnitySingletonPersistent<ObjectManager>
{
	/// <summary>
	/// Prefab templates for FactoryCreateGameObject. They are public, so the Inspector can set
	/// them, but Init overwrites every one it loads, with null when the named resource is missing
	/// or is not a GameObject.
	/// </summary>
	public GameObject prefabSnakeHead;
	public GameObject prefabSnakeBody;
	/// <summary>
	/// Twelve candy prefabs in an _s set and an _m set. Each maps to its own CANDYn_S or CANDYn_M
	/// case in the factory.
	/// </summary>
	public GameObject prefabCandy1_s;
	public GameObject prefabCandy2_s;
	public GameObject prefabCandy3_s;
	public GameObject prefabCandy4_s;
	public GameObject prefabCandy5_s;
	public GameObject prefabCandy6_s;
	public GameObject prefabCandy7_s;
	public GameObject prefabCandy8_s;
	public GameObject prefabCandy9_s;
	public GameObject prefabCandy10_s;
	public GameObject prefabCandy11_s;
	public GameObject prefabCandy12_s;
	public GameObject prefabCandy1_m;
	public GameObject prefabCandy2_m;
	public GameObject prefabCandy3_m;
	public GameObject prefabCandy4_m;
	public GameObject prefabCandy5_m;
	public GameObject prefabCandy6_m;
	public GameObject prefabCandy7_m;
	public GameObject prefabCandy8_m;
	public GameObject prefabCandy9_m;
	public GameObject prefabCandy10_m;
	public GameObject prefabCandy11_m;
	public GameObject prefabCandy12_m;
	public GameObject prefabUIPlayerName;
	public GameObject prefabPowerUpsChangeSkin;
	public GameObject prefabPowerUpsSpeedUp;
	public GameObject prefabPowerUpsGrowUp;
	public GameObject prefabPowerUpsMouthUp;
	public GameObject prefabPowerUpsCoin;
	public GameObject prefabPowerUpsKey;
	public GameObject prefabPowerUpsChest;
	public GameObject prefabPowerUpsDiamond;
	public GameObject prefabPowerUpsColorDiamond;
	public GameObject prefabPowerUpsAddTime;
	public GameObject prefabPowerUpsSpreadCandy;
	/// <summary>
	/// The factory creates background checkers without assigning a mainBehaviour.
	/// </summary>
	public GameObject prefabBackgroundChecker1;
	public GameObject prefabBackgroundChecker2;
	public GameObject prefabBackgroundChecker3;
	public GameObject prefabBackgroundChecker4;
	public GameObject prefabBorder1Top;
	public GameObject prefabBorder1TopLeft;
	public GameObject prefabBorder1TopRight;
	public GameObject prefabBorder1Left;
	public GameObject prefabBorder1Right;
	public GameObject prefabBorder1Bottom;
	public GameObject prefabBorder1BottomLeft;
	public GameObject prefabBorder1BottomRight;
	public GameObject prefabBorder2Top;
	public GameObject prefabBorder2TopLeft;
	public GameObject prefabBorder2TopRight;
	public GameObject prefabBorder2Left;
	public GameObject prefabBorder2Right;
	public GameObject prefabBorder2Bottom;
	public GameObject prefabBorder2BottomLeft;
	public GameObject prefabBorder2BottomRight;
	public GameObject prefabBorder3Top;
	public GameObject prefabBorder3TopLeft;
	public GameObject prefabBorder3TopRight;
	public GameObject prefabBorder3Left;
	public GameObject prefabBorder3Right;
	public GameObject prefabBorder3Bottom;
	public GameObject prefabBorder3BottomLeft;
	public GameObject prefabBorder3BottomRight;
	public GameObject prefabBorder4Top;
	public GameObject prefabBorder4TopLeft;
	public GameObject prefabBorder4TopRight;
	public GameObject prefabBorder4Left;
	public GameObject prefabBorder4Right;
	public GameObject prefabBorder4Bottom;
	public GameObject prefabBorder4BottomLeft;
	public GameObject prefabBorder4BottomRight;
	public GameObject prefabLevelClearCircle;
	public GameObject prefabLevelClearStar;
	public GameObject prefabLevelClearAddCoin;
	public GameObject prefabMapWhitePoint;
	public GameObject prefabMapGreenPoint;
	public GameObject prefabMapRedPoint;
	public GameObject prefabMapRedCross;
	public GameObject prefabEffectMouthUp;
	public GameObject prefabEffectParticleExplosion;
	public GameObject prefabEffectBlackHole;
	public GameObject prefabEffectBossParticle;
	public GameObject prefabEffectCoinPop;
	public GameObject prefabEffectEmitIndicator;
	public GameObject prefabEffectFlyTimer;
	public GameObject prefabEffectBlinking;
	public GameObject prefabEffectFlyKey;
	public GameObject prefabEffectKeyIcon;
	public GameObject prefabEffectBarToolTip;
	public GameObject prefabEffectMouseWhite;
	public GameObject prefabEffectMouseGrey;
	public GameObject prefabEffectParticle;
	
	/// <summary>
	/// Registry of every non-body instance the factory has made, in use or idle; FindFromPool tells
	/// them apart by groupName. Entries are never removed, and the list grows by one each time a
	/// request finds no idle instance of its type.
	/// </summary>
	public List<ExtendGameObject> pooledExtendObjects = new List<ExtendGameObject>();
	/// <summary>
	/// The same kind of registry, holding SNAKEBODY instances only. A body request scans only
	/// bodies, and other requests never walk past them.
	/// </summary>
	public List<ExtendGameObject> bodyObjectList = new List<ExtendGameObject>();
	public List<SnakeHead> allSnakesList = new List<SnakeHead>();

	/// <summary>
	/// Loads each prefab by its Resources path. It must run before the first request for a type,
	/// because FactoryCreateGameObject passes the field straight to Instantiate, which throws on a
	/// null original. Calling it again reloads the references but leaves existing instances and the
	/// pool lists untouched.
	/// </summary>
	public void Init()
	{
		// Resources.Load returns null for a missing path, and the as cast yields null for an asset
		// that is not a GameObject. A wrong name therefore shows up only later, at the first
		// Instantiate of that type.
		prefabSnakeHead = Resources.Load("PreFabSnakeHead") as GameObject;
		prefabSnakeBody = Resources.Load("PreFabSnakeBody") as GameObject;
		prefabCandy1_s = Resources.Load("PreFabCandy1_s") as GameObject;
		prefabCandy2_s = Resources.Load("PreFabCandy2_s") as GameObject;
		prefabCandy3_s = Resources.Load("PreFabCandy3_s") as GameObject;
		prefabCandy4_s = Resources.Load("PreFabCandy4_s") as GameObject;
		prefabCandy5_s = Resources.Load("PreFabCandy5_s") as GameObject;
		prefabCandy6_s = Resources.Load("PreFabCandy6_s") as GameObject;
		prefabCandy7_s = Resources.Load("PreFabCandy7_s") as GameObject;
		prefabCandy8_s = Resources.Load("PreFabCandy8_s") as GameObject;
		prefabCandy9_s = Resources.Load("PreFabCandy9_s") as GameObject;
		prefabCandy10_s = Resources.Load("PreFabCandy10_s") as GameObject;
		prefabCandy11_s = Resources.Load("PreFabCandy11_s") as GameObject;
		prefabCandy12_s = Resources.Load("PreFabCandy12_s") as GameObject;
		prefabCandy1_m = Resources.Load("PreFabCandy1_m") as GameObject;
		prefabCandy2_m = Resources.Load("PreFabCandy2_m") as GameObject;
		prefabCandy3_m = Resources.Load("PreFabCandy3_m") as GameObject;
		prefabCandy4_m = Resources.Load("PreFabCandy4_m") as GameObject;
		prefabCandy5_m = Resources.Load("PreFabCandy5_m") as GameObject;
		prefabCandy6_m = Resources.Load("PreFabCandy6_m") as GameObject;
		prefabCandy7_m = Resources.Load("PreFabCandy7_m") as GameObject;
		prefabCandy8_m = Resources.Load("PreFabCandy8_m") as GameObject;
		prefabCandy9_m = Resources.Load("PreFabCandy9_m") as GameObject;
		prefabCandy10_m = Resources.Load("PreFabCandy10_m") as GameObject;
		prefabCandy11_m = Resources.Load("PreFabCandy11_m") as GameObject;
		prefabCandy12_m = Resources.Load("PreFabCandy12_m") as GameObject;
		prefabUIPlayerName = Resources.Load("PreFabUIPlayerName") as GameObject;
		prefabPowerUpsChangeSkin = Resources.Load("PreFabPowerUpsChangeSkin") as GameObject;
		prefabPowerUpsSpeedUp = Resources.Load("PreFabPowerUpsSpeedUp") as GameObject;
		prefabPowerUpsGrowUp = Resources.Load("PreFabPowerUpsGrowUp") as GameObject;
		prefabPowerUpsMouthUp = Resources.Load("PreFabPowerUpsMouthUp") as GameObject;
		prefabPowerUpsCoin = Resources.Load("PreFabPowerUpsCoin") as GameObject;
		prefabPowerUpsKey = Resources.Load("PreFabPowerUpsKey") as GameObject;
		prefabPowerUpsChest = Resources.Load("PreFabPowerUpsChest") as GameObject;
		prefabPowerUpsDiamond = Resources.Load("PreFabPowerUpsDiamond") as GameObject;
		prefabPowerUpsColorDiamond = Resources.Load("PreFabPowerUpsColorDiamond") as GameObject;
		prefabPowerUpsAddTime = Resources.Load("PreFabPowerUpsAddTime") as GameObject;
		prefabPowerUpsSpreadCandy = Resources.Load("PreFabPowerUpsSpreadCandy") as GameObject;
		// No OBJECTTYPE case in FactoryCreateGameObject instantiates the border or level-clear
		// prefabs loaded here, so this class never pools them.
		prefabBorder1Top = Resources.Load("PreFabBorder1Top") as GameObject;
		prefabBorder1TopLeft = Resources.Load("PreFabBorder1TopLeft") as GameObject;
		prefabBorder1TopRight = Resources.Load("PreFabBorder1TopRight") as GameObject;
		prefabBorder1Left = Resources.Load("PreFabBorder1Left") as GameObject;
		prefabBorder1Right = Resources.Load("PreFabBorder1Right") as GameObject;
		prefabBorder1Bottom = Resources.Load("PreFabBorder1Bottom") as GameObject;
		prefabBorder1BottomLeft = Resources.Load("PreFabBorder1BottomLeft") as GameObject;
		prefabBorder1BottomRight = Resources.Load("PreFabBorder1BottomRight") as GameObject;
		prefabBorder2Top = Resources.Load("PreFabBorder2Top") as GameObject;
		prefabBorder2TopLeft = Resources.Load("PreFabBorder2TopLeft") as GameObject;
		prefabBorder2TopRight = Resources.Load("PreFabBorder2TopRight") as GameObject;
		prefabBorder2Left = Resources.Load("PreFabBorder2Left") as GameObject;
		prefabBorder2Right = Resources.Load("PreFabBorder2Right") as GameObject;
		prefabBorder2Bottom = Resources.Load("PreFabBorder2Bottom") as GameObject;
		prefabBorder2BottomLeft = Resources.Load("PreFabBorder2BottomLeft") as GameObject;
		prefabBorder2BottomRight = Resources.Load("PreFabBorder2BottomRight") as GameObject;
		prefabBorder3Top = Resources.Load("PreFabBorder3Top") as GameObject;
		prefabBorder3TopLeft = Resources.Load("PreFabBorder3TopLeft") as GameObject;
		prefabBorder3TopRight = Resources.Load("PreFabBorder3TopRight") as GameObject;
		prefabBorder3Left = Resources.Load("PreFabBorder3Left") as GameObject;
		prefabBorder3Right = Resources.Load("PreFabBorder3Right") as GameObject;
		prefabBorder3Bottom = Resources.Load("PreFabBorder3Bottom") as GameObject;
		prefabBorder3BottomLeft = Resources.Load("PreFabBorder3BottomLeft") as GameObject;
		prefabBorder3BottomRight = Resources.Load("PreFabBorder3BottomRight") as GameObject;
		prefabBorder4Top = Resources.Load("PreFabBorder4Top") as GameObject;
		prefabBorder4TopLeft = Resources.Load("PreFabBorder4TopLeft") as GameObject;
		prefabBorder4TopRight = Resources.Load("PreFabBorder4TopRight") as GameObject;
		prefabBorder4Left = Resources.Load("PreFabBorder4Left") as GameObject;
		prefabBorder4Right = Resources.Load("PreFabBorder4Right") as GameObject;
		prefabBorder4Bottom = Resources.Load("PreFabBorder4Bottom") as GameObject;
		prefabBorder4BottomLeft = Resources.Load("PreFabBorder4BottomLeft") as GameObject;
		prefabBorder4BottomRight = Resources.Load("PreFabBorder4BottomRight") as GameObject;
		prefabBackgroundChecker1 = Resources.Load("PreFabBackgroundChecker1") as GameObject;
		prefabBackgroundChecker2 = Resources.Load("PreFabBackgroundChecker2") as GameObject;
		prefabBackgroundChecker3 = Resources.Load("PreFabBackgroundChecker3") as GameObject;
		prefabBackgroundChecker4 = Resources.Load("PreFabBackgroundChecker4") as GameObject;
		prefabLevelClearCircle = Resources.Load("PreFabLevelClearCircle") as GameObject;
		prefabLevelClearStar = Resources.Load("PreFabLevelClearStar") as GameObject;
		prefabLevelClearAddCoin = Resources.Load("PreFabLevelClearAddCoin") as GameObject;
		prefabMapWhitePoint = Resources.Load("PreFabMapWhitePoint") as GameObject;
		prefabMapGreenPoint = Resources.Load("PreFabMapGreenPoint") as GameObject;
		prefabMapRedPoint = Resources.Load("PreFabMapRedPoint") as GameObject;
		prefabMapRedCross = Resources.Load("PreFabMapRedCross") as GameObject;
		// From here the paths use Prefab and prefab prefixes instead of PreFab. Each string is
		// passed to Resources.Load exactly as written.
		prefabEffectMouthUp = Resources.Load("PrefabEffectMouthUp") as GameObject;
		prefabEffectParticleExplosion = Resources.Load("PrefabEffectParticleExplosion") as GameObject;
		prefabEffectBlackHole = Resources.Load("prefabEffectBlackHole") as GameObject;
		prefabEffectBossParticle = Resources.Load("prefabEffectBossParticle") as GameObject;
		prefabEffectCoinPop = Resources.Load("prefabEffectCoinPop") as GameObject;
		prefabEffectEmitIndicator = Resources.Load("prefabEffectEmitIndicator") as GameObject;
		prefabEffectFlyTimer = Resources.Load("prefabEffectFlyTimer") as GameObject;
		prefabEffectBlinking = Resources.Load("prefabEffectBlinking") as GameObject;
		prefabEffectFlyKey = Resources.Load("prefabEffectFlyKey") as GameObject;
		prefabEffectKeyIcon = Resources.Load("prefabEffectKeyIcon") as GameObject;
		prefabEffectBarToolTip = Resources.Load("prefabEffectBarToolTip") as GameObject;
		prefabEffectMouseWhite = Resources.Load("prefabEffectMouseWhite") as GameObject;
		prefabEffectMouseGrey = Resources.Load("prefabEffectMouseGrey") as GameObject;
		prefabEffectParticle = Resources.Load("prefabEffectParticle") as GameObject;
	}

	/// <summary>
	/// Empty, so nothing loads the prefabs automatically; other code has to call Init.
	/// </summary>
	void Start ()
	{

	}

	/// <summary>
	/// Hands out an instance of the given type, reusing an idle one when FindFromPool finds it and
	/// building a new one otherwise. Either way the returned object is active, flagged visible and
	/// marked Scened, so it is not handed out again until it is pushed back. The result is used
	/// without a null check, so the type must be one that FactoryCreateGameObject has a case for.
	/// </summary>
	public ExtendGameObject GetObjectFromPool(OBJECTTYPE _ot)
	{
		ExtendGameObject targetObject = null;

		// FindFromPool flips the match to Scened itself, so the instance is already claimed when
		// control returns here.
		targetObject = FindFromPool(_ot);
		if(targetObject == null)
		{
			// A new instance comes back already registered in the matching list and marked Scened.
			targetObject = FactoryCreateGameObject(_ot);
		}

		// Activation happens here, not in the helpers, because a reused instance was deactivated
		// when it was pooled. Reactivating it can run OnEnable on its components before the caller
		// gets it.
		targetObject.gameObject.SetActive(true);
		SetVisible(targetObject, true);

		return targetObject;
	}

	/// <summary>
	/// Returns an instance by its GameObject. The object must carry an ExtendGameObject, because
	/// SetVisible tolerates a null component but the groupName assignment that follows does not.
	/// </summary>
	public void PushObjectToPool(GameObject _gameObject)
	{
		// GetComponent looks only on this GameObject, not its children, so pass the root that the
		// factory created.
		ExtendGameObject ego = _gameObject.GetComponent<ExtendGameObject>();
		// The flag and groupName are set before SetActive(false). Any OnDisable handler run by the
		// deactivation therefore already sees the object as hidden and Pooled.
		SetVisible(ego, false);
		ego.groupName = GROUPNAME.Pooled;
		_gameObject.SetActive(false);
	}

	/// <summary>
	/// Does the same return without the GetComponent lookup, but in the opposite order. The object
	/// is deactivated while still Scened and visible, so OnDisable handlers see the old state.
	/// </summary>
	public void PushObjectToPool(ExtendGameObject _ego)
	{
		_ego.gameObject.SetActive(false);
		SetVisible(_ego, false);
		_ego.groupName = GROUPNAME.Pooled;
	}

	/// <summary>
	/// Coroutine body for the delayed overload. WaitForSeconds counts scaled time, so a
	/// Time.timeScale of 0 holds the return until time runs again.
	/// </summary>
	private IEnumerator PushObjectToPoolDelay(GameObject _gameObject, float _delaySeconds)
	{
		yield return new WaitForSeconds(_delaySeconds);
		// The object is pooled even if it was pushed back and handed out again during the wait. A
		// delayed return should not be mixed with an earlier manual return of the same object.
		PushObjectToPool(_gameObject);
	}

	/// <summary>
	/// Schedules the return instead of doing it now. The coroutine runs on this manager, not on the
	/// object, so deactivating the object does not cancel it, but deactivating or destroying the
	/// manager's GameObject does.
	/// </summary>
	public void PushObjectToPool(GameObject _gameObject, float _delaySeconds)
	{
		StartCoroutine(PushObjectToPoolDelay(_gameObject, _delaySeconds));
	}

	/// <summary>
	/// Scans linearly for the first entry that is both Pooled and of the requested type. It returns
	/// null when the list is empty or holds no such entry, and its cost grows with every instance
	/// ever created in that list, idle or not.
	/// </summary>
	private ExtendGameObject FindFromPool(OBJECTTYPE _ot)
	{
		ExtendGameObject returnObject = null;

		if(_ot == OBJECTTYPE.SNAKEBODY)  // 바디객체는 별도의 리스트에서 운용
		{
			// Count is read once; the loop never adds to the list, so the cached bound stays
			// valid.
			int bodyListCount = bodyObjectList.Count;
			for(int i = 0 ; i < bodyListCount ; i++)
			{
				if(bodyObjectList[i].groupName == GROUPNAME.Pooled && bodyObjectList[i].objectType == _ot)
				{
					// Marking the entry Scened before returning reserves it. A second request in
					// the same frame then gets a different instance or a new one.
					bodyObjectList[i].groupName = GROUPNAME.Scened;
					returnObject = bodyObjectList[i];
					break;
				}
			}
		}
		else
		{
			int poolCount = pooledExtendObjects.Count;
			for(int i = 0 ; i < poolCount ; i++)
			{
				// Example: with entries [CANDY1_S Scened, CANDY1_S Pooled, POWERUPSCOIN Pooled], a
				// CANDY1_S request skips index 0 and takes index 1. A second CANDY1_S request then
				// finds nothing, and GetObjectFromPool creates a third candy.
				if(pooledExtendObjects[i].groupName == GROUPNAME.Pooled && pooledExtendObjects[i].objectType == _ot)
				{
					pooledExtendObjects[i].groupName = GROUPNAME.Scened;
					returnObject = pooledExtendObjects[i];
					break;
				}
			}
		}
		// Null tells GetObjectFromPool to create a fresh instance.
		return returnObject;
	}

	/// <summary>
	/// Instantiates the prefab for the type and takes its ExtendGameObject; for most types it also
	/// points mainBehaviour at a component on the new object. It then stamps groupName and
	/// objectType and appends the instance to the right list. Each prefab needs an ExtendGameObject
	/// on its root, since GetComponent does not search children and the result is used without a
	/// check.
	/// </summary>
	private ExtendGameObject FactoryCreateGameObject(OBJECTTYPE _ot)
	{
		GameObject targetObject = null;
		ExtendGameObject returnObject = null;

		// Each case follows the same steps and differs only in the prefab and in which component
		// becomes mainBehaviour. A new OBJECTTYPE needs its own case here and a prefab field
		// loaded in Init.
		switch(_ot)
		{
		case OBJECTTYPE.SNAKEHEAD:
			// Instantiate with no parent places the copy at the scene root, with the prefab's own
			// position and rotation.
			targetObject = Instantiate(prefabSnakeHead);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			// GetComponent returns null when the prefab lacks SnakeHead, which leaves
			// mainBehaviour null without raising an error here.
			returnObject.mainBehaviour = targetObject.GetComponent<SnakeHead>();
			break;
		case OBJECTTYPE.SNAKEBODY:
			targetObject = Instantiate(prefabSnakeBody);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<SnakeBody>();
			break;
		// All twenty-four candy cases store the same Candy component type; only the prefab
		// differs.
		case OBJECTTYPE.CANDY1_S:
			targetObject = Instantiate(prefabCandy1_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY2_S:
			targetObject = Instantiate(prefabCandy2_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY3_S:
			targetObject = Instantiate(prefabCandy3_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY4_S:
			targetObject = Instantiate(prefabCandy4_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY5_S:
			targetObject = Instantiate(prefabCandy5_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY6_S:
			targetObject = Instantiate(prefabCandy6_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY7_S:
			targetObject = Instantiate(prefabCandy7_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY8_S:
			targetObject = Instantiate(prefabCandy8_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY9_S:
			targetObject = Instantiate(prefabCandy9_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY10_S:
			targetObject = Instantiate(prefabCandy10_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY11_S:
			targetObject = Instantiate(prefabCandy11_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY12_S:
			targetObject = Instantiate(prefabCandy12_s);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY1_M:
			targetObject = Instantiate(prefabCandy1_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY2_M:
			targetObject = Instantiate(prefabCandy2_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY3_M:
			targetObject = Instantiate(prefabCandy3_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY4_M:
			targetObject = Instantiate(prefabCandy4_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY5_M:
			targetObject = Instantiate(prefabCandy5_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY6_M:
			targetObject = Instantiate(prefabCandy6_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY7_M:
			targetObject = Instantiate(prefabCandy7_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY8_M:
			targetObject = Instantiate(prefabCandy8_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY9_M:
			targetObject = Instantiate(prefabCandy9_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY10_M:
			targetObject = Instantiate(prefabCandy10_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY11_M:
			targetObject = Instantiate(prefabCandy11_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		case OBJECTTYPE.CANDY12_M:
			targetObject = Instantiate(prefabCandy12_m);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Candy>();
			break;
		// Every power-up case stores a PowerUps component, whatever the pickup.
		case OBJECTTYPE.POWERUPSCHEST:
			targetObject = Instantiate(prefabPowerUpsChest);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSCOIN:
			targetObject = Instantiate(prefabPowerUpsCoin);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSCOLORDIAMOND:
			targetObject = Instantiate(prefabPowerUpsColorDiamond);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSDIAMOND:
			targetObject = Instantiate(prefabPowerUpsDiamond);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSADDTIME:
			targetObject = Instantiate(prefabPowerUpsAddTime);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSSPREADCANDY:
			targetObject = Instantiate(prefabPowerUpsSpreadCandy);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSGROWUP:
			targetObject = Instantiate(prefabPowerUpsGrowUp);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSKEY:
			targetObject = Instantiate(prefabPowerUpsKey);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSMOUTHUP:
			targetObject = Instantiate(prefabPowerUpsMouthUp);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSSPEEDUP:
			targetObject = Instantiate(prefabPowerUpsSpeedUp);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		case OBJECTTYPE.POWERUPSCHANGESKIN:
			targetObject = Instantiate(prefabPowerUpsChangeSkin);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<PowerUps>();
			break;
		// The background checker and map point cases leave mainBehaviour untouched, so it keeps
		// whatever value the new ExtendGameObject starts with.
		case OBJECTTYPE.BACKGROUNDCHECKER1:
			targetObject = Instantiate(prefabBackgroundChecker1);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		case OBJECTTYPE.BACKGROUNDCHECKER2:
			targetObject = Instantiate(prefabBackgroundChecker2);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		case OBJECTTYPE.BACKGROUNDCHECKER3:
			targetObject = Instantiate(prefabBackgroundChecker3);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		case OBJECTTYPE.BACKGROUNDCHECKER4:
			targetObject = Instantiate(prefabBackgroundChecker4);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		case OBJECTTYPE.MAPWHITEPOINT:
			targetObject = Instantiate(prefabMapWhitePoint);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		case OBJECTTYPE.MAPGREENPOINT:
			targetObject = Instantiate(prefabMapGreenPoint);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		case OBJECTTYPE.MAPREDPOINT:
			targetObject = Instantiate(prefabMapRedPoint);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		case OBJECTTYPE.MAPREDCROSS:
			targetObject = Instantiate(prefabMapRedCross);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			break;
		// Each effect case pairs its prefab with that effect's own component.
		case OBJECTTYPE.EFFECTMOUTHUP:
			targetObject = Instantiate(prefabEffectMouthUp);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<MouthUpEffect>();
			break;
		case OBJECTTYPE.EFFECTBOSSPARTICLE:
			targetObject = Instantiate(prefabEffectBossParticle);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<BossParticleEffect>();
			break;
		case OBJECTTYPE.EFFECTCOINPOP:
			targetObject = Instantiate(prefabEffectCoinPop);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<CoinPopEffect>();
			break;
		case OBJECTTYPE.EFFECTEMITINDICATOR:
			targetObject = Instantiate(prefabEffectEmitIndicator);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<EmitIndicatorEffect>();
			break;
		case OBJECTTYPE.EFFECTFLYTIMER:
			targetObject = Instantiate(prefabEffectFlyTimer);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<FlyTimerEffect>();
			break;
		case OBJECTTYPE.EFFECTBLINKING:
			targetObject = Instantiate(prefabEffectBlinking);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<BlinkingEffect>();
			break;
		case OBJECTTYPE.EFFECTFLYKEY:
			targetObject = Instantiate(prefabEffectFlyKey);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<FlyKeyEffect>();
			break;
		case OBJECTTYPE.EFFECTKEYICON:
			targetObject = Instantiate(prefabEffectKeyIcon);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			// The key icon's mainBehaviour is a UI Image rather than a script of the game's own.
			returnObject.mainBehaviour = targetObject.GetComponent<Image>();
			break;
		case OBJECTTYPE.EFFECTBARTOOLTIP:
			targetObject = Instantiate (prefabEffectBarToolTip);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			// Transform.Find with a plain name looks only at direct children. If the prefab has no
			// child named ToolTipText, Find returns null and the GetComponent call throws, so that
			// child must keep its exact name and place.
			returnObject.mainBehaviour = targetObject.transform.Find("ToolTipText").GetComponent<TextMeshProUGUI>();
			break;
		case OBJECTTYPE.EFFECTMOUSEWHITE:
			targetObject = Instantiate(prefabEffectMouseWhite);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			// Both mouse prefabs store the same Mouse component type; only the prefab differs.
			returnObject.mainBehaviour = targetObject.GetComponent<Mouse>();
			break;
		case OBJECTTYPE.EFFECTMOUSEGREY:
			targetObject = Instantiate(prefabEffectMouseGrey);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Mouse>();
			break;
		case OBJECTTYPE.EFFECTPARTICLE:
			targetObject = Instantiate(prefabEffectParticle);
			returnObject = targetObject.GetComponent<ExtendGameObject>();
			returnObject.mainBehaviour = targetObject.GetComponent<Particle> ();
			break;
		// A type with no case falls through with returnObject still null, so nothing is registered
		// and null is returned.
		default:
				break;
		}
			

		// This check stops an unhandled type from adding a null entry to either list.
		if(returnObject != null)
		{
			// New instances start as Scened because the caller is about to use them. Registering
			// them as Pooled would let FindFromPool hand the same instance to a second request.
			returnObject.groupName = GROUPNAME.Scened;
			// The stored objectType is the only link between an instance and its type, and
			// FindFromPool matches on it.
			returnObject.objectType = _ot;

			// Registration lasts as long as the manager keeps its lists, which is what lets a
			// later push make the instance reusable.
			if(_ot == OBJECTTYPE.SNAKEBODY)
			{
				bodyObjectList.Add(returnObject);
			}
			else
			{
				pooledExtendObjects.Add(returnObject);
			}
		}

		return returnObject;
	}

	/// <summary>
	/// Sets only the isVisble flag on the component. It does not touch the GameObject's active
	/// state; the callers handle that with SetActive.
	/// </summary>
	private void SetVisible(ExtendGameObject _ego, bool _isVisible)
	{
		// A null component is ignored rather than throwing.
		if(_ego == null) return;

		if(_isVisible)
		{
			_ego.isVisble = true;
		}
		else
		{
			_ego.isVisble = false;
		}
	}

	/// <summary>
	/// Returns every instance in both lists at once, whether or not it was in use. The lists and
	/// their counts stay intact, so later requests reuse these objects instead of instantiating new
	/// ones. Each entry must still be a live object, because .gameObject is read on all of them and
	/// nothing here drops destroyed ones.
	/// </summary>
	public void ResetObjectPool()
	{
		int poolCount = pooledExtendObjects.Count;
		for(int i = 0 ; i < poolCount ; i++)
		{
			// The order matches PushObjectToPool(GameObject): state first, deactivation last.
			pooledExtendObjects[i].groupName = GROUPNAME.Pooled;
			SetVisible(pooledExtendObjects[i], false);
			pooledExtendObjects[i].gameObject.SetActive(false);
		}

		// The second loop repeats the reset for snake bodies, which the first list never contains.
		poolCount = bodyObjectList.Count;
		for(int i = 0 ; i < poolCount ; i++)
		{
			bodyObjectList[i].groupName = GROUPNAME.Pooled;
			SetVisible(bodyObjectList[i], false);
			bodyObjectList[i].gameObject.SetActive(false);
		}
	}
}
