// The window that unlocks a locked world by stars or buys it (ElementManager id "WindowUnlockWorld").
using UnityEngine;

public class WindowUnlockWorld : MonoBehaviour
{
    public void Init(string worldId)
    {
        throw new System.NotImplementedException("[7 shop]");
    }
}
