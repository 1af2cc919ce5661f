/*
 * Attaches the SDK's DefaultPlatform component to this game object on Start; settings is an
 * inspector-assigned field.
 */
using UnityEngine;
using GameSparks.Api;
using GameSparks.Core;
using GameSparks.Platforms;


public class GameSparksUnity : MonoBehaviour
{
    public GameSparksSettings settings;

    void Start()
    {
        this.gameObject.AddComponent<GameSparks.Platforms.DefaultPlatform>();
    }
}
