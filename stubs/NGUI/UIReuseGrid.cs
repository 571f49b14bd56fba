// Stand-in for UIReuseGrid, an NGUI add-on (a scroll grid that reuses its cells): the game only
// declares a field of it and calls nothing on it.
using UnityEngine;

public class UIReuseGrid : MonoBehaviour
{
}
