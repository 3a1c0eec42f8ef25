// Stand-in for the Rewired input plug-in (Rewired.InputManager): the component the game instantiates
// from a prefab. While one is alive ReInput.isReady is true; its Update runs the per-frame input work.
using UnityEngine;

namespace Rewired
{
    public class InputManager : MonoBehaviour
    {
        void Awake()
        {
            ReInput.ManagerAwake(this);
        }

        void Update()
        {
            ReInput.Update();
        }

        void OnDestroy()
        {
            ReInput.ManagerDestroyed(this);
        }
    }
}
