/*
 * The match-3 rules of the board on "LevelMain": selection and swap, matches, specials, removal, refill, hints, score and goal counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gameplay : MonoBehaviour
{
    public Level level;
    public EffectsManager effectsManager;
    public AnimalsGeneratorXML AnimalsGenerator;

    /// <summary>
    /// Progress per goal, index-aligned with LevelDataXML.Goals; Level.Awake inserts into it.
    /// </summary>
    public List<int> GoalsAmount = new List<int>();
    public int CurrentScore;
    public int CurrentCoin;

    public ItemBase Selected;
    public ItemBase Destination;

    public float ItemSpeed = 0.3f;
    public bool isHintTime;
    public bool allowSpawnSpecialBlock;
    public bool allChecked;
    public bool doNotMinusMoves;
    public int currentMatchCount;

    void Awake()
    {
        level = GetComponent<Level>();
    }

    public void SelectAnimal(ItemBase[,] board)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public void DeselectTile()
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public List<ItemBase> CheckMatches(ItemBase[,] board, bool onlyCheck)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public List<ItemBase> NextMove(ItemBase[,] board)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public IEnumerator CheckSpecialItems(ItemBase[,] board)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public IEnumerator GetSuperSets(List<ItemBase> matches)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public IEnumerator RemoveSpecialItems(List<ItemBase> matches)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public IEnumerator RemoveMatches(List<ItemBase> matches, float effectTime, bool fromMatch)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public IEnumerator FillEmpty(ItemBase[,] board)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public IEnumerator Fall(List<ItemBase> items, List<Vector3> localTargets)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public IEnumerator CheckAvailableMoves()
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public void Hint(ItemBase[,] board)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public void UnHint(ItemBase[,] board)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public void RemoveItem(ItemBase item, bool withEffect)
    {
        throw new System.NotImplementedException("[4 level-play]");
    }

    public bool CheckIsSpiderweb(int x, int y)
    {
        return level.levelBoard.SpiderWebs[x, y] != null;
    }
}
