// Stand-in for NGUI's UIScrollBar: a slider that shows a scroll position; it keeps its value,
// between 0 and 1.
public class UIScrollBar : UISlider
{
}
