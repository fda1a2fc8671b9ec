public struct FirstRechargeTable
{
}
