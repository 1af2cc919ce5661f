using UnityEngine;

public class LORLEZAPlatformActiver : MonoBehaviour 
{
    public enum Platform
    {
        Android,
        iOS,
        Unknown,

    };

    public Platform platform;
    private Platform currentPlatform;

    // Use this for initialization
    void Awake()
    {
        currentPlatform = Platform.Android;


        if (platform == currentPlatform)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
}
