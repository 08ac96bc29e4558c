using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Strange
{
    /// <summary>
    /// Base view of the SDK's buttons.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class HButton : strange.extensions.mediation.impl.View
    {
    }
}
