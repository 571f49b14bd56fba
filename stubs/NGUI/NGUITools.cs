// Stand-in for NGUI's NGUITools: DestroyImmediate, which outside the editor (on a device, and
// here) is Object.Destroy, at the end of the frame.
public static class NGUITools
{
	public static void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj != null) UnityEngine.Object.Destroy(obj);
	}
}
