/// <summary>
/// The update configuration the launch screen keeps beside its server setting.
/// </summary>
public class UpdateCfg
{
}
