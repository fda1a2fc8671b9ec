public struct CannonTable
{
}
