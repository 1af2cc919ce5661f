/*
 * Fills the placement transform with the prefab a special level names for this host's role: its
 * button, its start window or its finish window. Init clears the old children first, so calling it
 * again swaps the content. Placement is left empty when the id is not a valid special level or the
 * chosen prefab name is empty. Start calls Init with the serialized id only when
 * instantiateOnStart is set.
 */
using UnityEngine;

public class SpecialLevelHostLogic : MonoBehaviour
{
	public enum PrefabType
	{
		Level,
		StartWindow,
		FinishWindow,
	}

	public string id;
	public PrefabType prefabType;
	public bool instantiateOnStart = false;

	public GameObject unlockEffect;
	public Transform placement;

	void Start()
	{
		if (instantiateOnStart)
			Init(id);
	}

	public void Init(string id)
	{
		this.id = id;
		for (int i = placement.childCount-1; i >= 0; i--) 
		{
			Destroy(placement.GetChild(i).gameObject);
		}

		if (!LevelsManager.IsValidSpecialLevel(id))
			return;

		SpecialLevel level = LevelsManager.GetSpecialLevel (id);
		string prefab = level.ButtonHostPrefab;

		switch (prefabType) {
		case PrefabType.Level:
			prefab = level.ButtonHostPrefab;
			break;
		case PrefabType.StartWindow:
			prefab = level.StartWindowHostPrefab;
			break;
		case PrefabType.FinishWindow:
			prefab = level.FinishWindowHostPrefab;
			break;
		}

		if (!string.IsNullOrEmpty(prefab))
			ResourcesLoader.Instantiate (prefab, placement.gameObject, false);
	}

	public void PlayUnlockEffect()
	{
		if (unlockEffect != null)
			unlockEffect.SetActive(true);
	}
}
