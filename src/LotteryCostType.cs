/// <summary>
/// Members take the default underlying int values 0, 1 and 2, in declaration order.
/// </summary>
internal enum LotteryCostType
{
	MoneyCost,
	Free,
	Given,
}
