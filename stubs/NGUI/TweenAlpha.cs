// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object (or of
// its SpriteRenderer, where there is neither).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float a = from * (1f - factor) + to * factor;
		// GetComponents, which never adds to a placeholder: the tween sets what is there.
		UIWidget[] widgets = GetComponents<UIWidget>();
		if (widgets.Length > 0) { widgets[0].alpha = a; return; }
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) { panels[0].alpha = a; return; }
		SpriteRenderer[] renderers = GetComponents<SpriteRenderer>();
		if (renderers.Length > 0)
		{
			Color c = renderers[0].color;
			c.a = a;
			renderers[0].color = c;
		}
	}
}
