/// <summary>Fusion points shown as goods (the fusion screens' point cell).</summary>
public class FusionPointGoods : BaseGoods
{
    public FusionPointGoods(uint num)
    {
        this.num = num;
        this.name = Localization.instance.Get("FusionPoint");
        this.icon = "fusion_point";
    }
}
