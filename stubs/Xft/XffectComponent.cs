// Stand-in for Xffect (Xft): an effect object that is switched on and off and plays nothing.
using UnityEngine;

namespace Xft
{
    public class XffectComponent : MonoBehaviour
    {
        public void Active() { gameObject.SetActive(true); }

        public void DeActive() { gameObject.SetActive(false); }
    }
}
