/// <summary>Extra information a share carries (None: nothing more).</summary>
public enum ShareExt
{
    None
}
