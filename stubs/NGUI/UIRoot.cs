// Stand-in for NGUI's UIRoot: holds its scaling style (there is no screen to scale to).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
}
