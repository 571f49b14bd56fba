// Stand-in for NGUI's UISpriteData: a sprite's name and size in its atlas. A blank sprite is a
// square of BlankSize pixels.
public class UISpriteData
{
	internal const int BlankSize = 32;

	public string name;
	public int width = BlankSize;
	public int height = BlankSize;

	public UISpriteData(string name) { this.name = name; }
}
