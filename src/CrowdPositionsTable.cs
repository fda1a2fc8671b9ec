public struct CrowdPositionsTable
{
}
