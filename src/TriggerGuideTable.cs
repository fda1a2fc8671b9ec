public struct TriggerGuideTable
{
}
