public struct FishTable
{
}
