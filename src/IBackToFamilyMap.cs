/// <summary>Something that takes the player back to the guild map, opening the given guild view there.</summary>
public interface IBackToFamilyMap
{
    void Switch(UIFamilyManagerViewType type);
}
