// Stand-in for the GameSparks SDK's settings asset (an inspector field type only).
using UnityEngine;

public class GameSparksSettings : ScriptableObject
{
}
