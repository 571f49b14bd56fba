// Stand-in for NGUI's SpringPosition: moves its object's local position toward a target each
// frame, faster the higher the strength, and stops there.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		Vector3 left = target - pos;
		if (left.x * left.x + left.y * left.y + left.z * left.z < 0.0001f)
		{
			transform.localPosition = target;
			enabled = false;
			return;
		}
		float step = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		transform.localPosition = pos + left * step;
	}
}
