public struct CannonResTable
{
}
