// Stand-in for NGUI's UIScrollBar: a slider whose value is the scroll position.
public class UIScrollBar : UISlider
{
}
