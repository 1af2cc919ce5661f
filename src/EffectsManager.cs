/*
 * Spawns and recycles visual effect objects by a short string key. Awake fills the prefab fields
 * from the level and resource loaders, and it has to run before any spawn. InstantiateFromBuffer
 * first reuses a parked object whose name contains the key, and only otherwise instantiates the
 * prefab that the switch picks. EffectInstanceDestroy pairs a spawn with DestroyToBuffer, which
 * after a delay parks the object in objBuffer instead of destroying it. That list is the only
 * state the calls share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsManager : MonoBehaviour
{
	private GameObject Indicator;

	/// <summary>
	/// Every public prefab field except Reshufle is reassigned in Awake, so values set on the
	/// component in the editor are replaced there.
	/// </summary>
	public GameObject ParticleMatch;

	public GameObject Stripes4V;

	public GameObject Stripes4H;

	public GameObject Special5Crown;

	public GameObject SuperT;

	public GameObject GhostParticle;

	public GameObject SuperL;

	public GameObject GhostPrefab;

	public GameObject Reshufle;

	public GameObject EpicP;

	public GameObject EpicL;

	public GameObject ShovelTool;

	public GameObject WhipSlashTool;

	public GameObject ScopeTool;

	public GameObject RepelScroolTool;

	public GameObject DynamiteTool;

	public GameObject SpiderWeb;

	public GameObject GhosteDead;

	public GameObject BlingBlingDiamond;

	public GameObject ExcavationBonus1;

	public GameObject ExcavationBonus2;

	/// <summary>
	/// Holds idle effect objects waiting for reuse. DestroyToBuffer adds them and
	/// InstantiateFromBuffer removes them when it hands them out, so an object is in the list only
	/// while idle.
	/// </summary>
	private List<GameObject> objBuffer = new List<GameObject>();

	public EffectsManager()
	{
	}

	private void Awake()
	{
		// Several fields are not named after their spawn key. For example, SuperT holds the prefab
		// for "xMovesAdd" and GhostParticle holds the one for "xMovesSub", so follow the switch in
		// InstantiateFromBuffer rather than the field names.
		this.Indicator = ResourcesLoader.Load("Prefabs/GUI/Selector") as GameObject;
		this.EpicP = ResourcesLoader.Load("Prefabs/GUI/xTreasureHuntP") as GameObject;
		this.EpicL = ResourcesLoader.Load("Prefabs/GUI/xTreasureHuntL") as GameObject;
		this.GhostPrefab = LevelsManager.GetLevelEffectPrefab("xSpecialGhost");
		this.ParticleMatch = LevelsManager.GetLevelEffectPrefab("xBlast_1x1");
		this.Stripes4V = LevelsManager.GetLevelEffectPrefab("xColumnBlast");
		this.Stripes4H = LevelsManager.GetLevelEffectPrefab("xLineBlast");
		this.Special5Crown = LevelsManager.GetLevelEffectPrefab("xLightningSpecial5");
		this.SuperT = LevelsManager.GetLevelEffectPrefab("xMovesAdd");
		this.GhostParticle = LevelsManager.GetLevelEffectPrefab("xMovesSub");
		this.SuperL = LevelsManager.GetLevelEffectPrefab("xLSpecial");
		this.BlingBlingDiamond = LevelsManager.GetLevelEffectPrefab("BlingBlingDiamond");
		this.WhipSlashTool = LevelsManager.GetLevelEffectPrefab("Tools/xWhipSlash");
		this.ShovelTool = LevelsManager.GetLevelEffectPrefab("Tools/xShovelTool");
		this.ScopeTool = LevelsManager.GetLevelEffectPrefab("Tools/xScopeTool");
		this.RepelScroolTool = LevelsManager.GetLevelEffectPrefab("Tools/xRepelScroll");
		this.DynamiteTool = LevelsManager.GetLevelEffectPrefab("xDynamite");
		this.SpiderWeb = LevelsManager.GetLevelEffectPrefab("xSpiderWeb");
		this.GhosteDead = LevelsManager.GetLevelEffectPrefab("xGhostFear");
		this.ExcavationBonus1 = LevelsManager.GetLevelEffectPrefab("ExcavationBonus1");
		this.ExcavationBonus2 = LevelsManager.GetLevelEffectPrefab("ExcavationBonus2");
	}

	public GameObject EffectInstanceDestroy(string effectName, Vector3 position, float timeDestroy)
	{
		// Returns null when effectName matches neither a parked object nor a switch case. The
		// coroutine still runs and then skips the null object.
		GameObject effect = this.InstantiateFromBuffer(effectName, position, 0);
		base.StartCoroutine(this.DestroyToBuffer(effect, timeDestroy));
		return effect;
	}

	public IEnumerator DestroyToBuffer(GameObject go, float time)
	{
		// WaitForSeconds uses scaled game time, so a timeScale of 0 also holds the object back
		// from the pool.
		yield return new WaitForSeconds(time);
		// Unity's overloaded null check is also true for objects destroyed during the wait, so
		// those never enter the pool.
		if (go != null)
		{
			this.objBuffer.Add(go);
			// The object stays active and only moves to y = -50, keeping its z.
			// InstantiateFromBuffer later moves it back and calls SetActive(true).
			go.transform.position = new Vector3(0f, -50f, go.transform.position.z);
		}
	}

	public GameObject InstantiateFromBuffer(string name, Vector3 position, int index = 0)
	{
		// Matching is by substring, so a clone whose name has "(Clone)" appended by Instantiate
		// still matches its key. A key that appears inside another effect's name would reuse that
		// other effect.
		foreach (GameObject pooled in this.objBuffer)
		{
			if (pooled.name.Contains(name))
			{
				// Removing during the foreach works only because the method returns right away.
				// Continuing the loop would make the enumerator throw on the changed list.
				this.objBuffer.Remove(pooled);
				pooled.transform.position = position;
				pooled.SetActive(true);
				return pooled;
			}
		}
		GameObject effect = null;
		switch (name)
		{
			case "Selector":
				// New instances take this manager's rotation, while reused ones keep the rotation
				// they already had.
				effect = (UnityEngine.Object.Instantiate(this.Indicator, position, base.transform.rotation) as GameObject);
				break;
			case "xBlast":
				effect = (UnityEngine.Object.Instantiate(this.ParticleMatch, position, base.transform.rotation) as GameObject);
				break;
			case "xSpecialGhost":
				effect = (UnityEngine.Object.Instantiate(this.GhostPrefab, position, base.transform.rotation) as GameObject);
				break;
			case "xColumn":
				effect = (UnityEngine.Object.Instantiate(this.Stripes4V, position, base.transform.rotation) as GameObject);
				break;
			case "xLine":
				effect = (UnityEngine.Object.Instantiate(this.Stripes4H, position, base.transform.rotation) as GameObject);
				break;
			case "xLightning":
				effect = (UnityEngine.Object.Instantiate(this.Special5Crown, position, base.transform.rotation) as GameObject);
				break;
			case "xMovesAdd":
				effect = (UnityEngine.Object.Instantiate(this.SuperT, position, base.transform.rotation) as GameObject);
				break;
			case "xMovesSub":
				effect = (UnityEngine.Object.Instantiate(this.GhostParticle, position, base.transform.rotation) as GameObject);
				break;
			case "xLSpecial":
				effect = (UnityEngine.Object.Instantiate(this.SuperL, position, base.transform.rotation) as GameObject);
				break;
			case "BlingBlingDiamond":
				effect = (UnityEngine.Object.Instantiate(this.BlingBlingDiamond, position, base.transform.rotation) as GameObject);
				break;
			case "xWhipSlash":
				effect = (UnityEngine.Object.Instantiate(this.WhipSlashTool, position, base.transform.rotation) as GameObject);
				break;
			case "xShovel":
				effect = (UnityEngine.Object.Instantiate(this.ShovelTool, position, base.transform.rotation) as GameObject);
				break;
			case "xScope":
				effect = (UnityEngine.Object.Instantiate(this.ScopeTool, position, base.transform.rotation) as GameObject);
				break;
			case "xRepelScroll":
				effect = (UnityEngine.Object.Instantiate(this.RepelScroolTool, position, base.transform.rotation) as GameObject);
				break;
			case "xDynamite":
				effect = (UnityEngine.Object.Instantiate(this.DynamiteTool, position, base.transform.rotation) as GameObject);
				break;
			case "xSpiderWeb":
				effect = (UnityEngine.Object.Instantiate(this.SpiderWeb, position, base.transform.rotation) as GameObject);
				break;
			case "xGhostFear":
				effect = (UnityEngine.Object.Instantiate(this.GhosteDead, position, base.transform.rotation) as GameObject);
				break;
			case "ExcavationBonus1":
				effect = (UnityEngine.Object.Instantiate(this.ExcavationBonus1, position, base.transform.rotation) as GameObject);
				break;
			case "ExcavationBonus2":
				effect = (UnityEngine.Object.Instantiate(this.ExcavationBonus2, position, base.transform.rotation) as GameObject);
				break;
		}
		return effect;
	}
}
