// Stand-in for NGUI's UIEventTrigger: runs its EventDelegate lists on the OnPress(true) and
// OnClick messages that a tap sends to its object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		if (pressed) EventDelegate.Execute(onPress);
	}

	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
