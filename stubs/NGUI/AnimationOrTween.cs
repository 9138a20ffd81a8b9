// Stand-in for NGUI's AnimationOrTween.Direction: which way a tween last played.
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Forward = 1
    }
}
