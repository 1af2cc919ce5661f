// Stand-in for the GameSparks SDK's DefaultPlatform component: starting makes GS available; each Update answers the pending requests.
using UnityEngine;

namespace GameSparks.Platforms
{
    public class DefaultPlatform : MonoBehaviour
    {
        void Start()
        {
            DontDestroyOnLoad(gameObject);
            GameSparks.Core.GS.Available = true;
        }

        void Update()
        {
            GameSparks.Core.GS.Answer();
        }
    }
}
