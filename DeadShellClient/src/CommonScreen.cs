using UnityEngine;

namespace DeadShell.Client
{
    /// <summary>
    /// Base of the screens that ScreenManager shows one at a time.
    /// </summary>
    public class CommonScreen : MonoBehaviour
    {
    }
}
