public enum ChatGroupID
{
}
