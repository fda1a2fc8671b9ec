public class ProtoManager
{
}
