// NGUI replacement for the game's scripts: written from their calls, no rendering.
// UIAnchor and UIStretch: screen-edge anchoring and stretching, plain components here (no screen layout).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}

public class UIStretch : MonoBehaviour
{
}
