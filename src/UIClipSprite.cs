/// <summary>A sprite drawn clipped to its panel (a screen's background picture).</summary>
public class UIClipSprite : UISprite
{
}
