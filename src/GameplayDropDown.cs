/*
 * DropDown mode: the logs (Board.cherryCount/cherrySpawned) fall to the bottom and are collected.
 */
using System.Collections;

public class GameplayDropDown : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
