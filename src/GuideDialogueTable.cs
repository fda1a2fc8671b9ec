public struct GuideDialogueTable
{
}
