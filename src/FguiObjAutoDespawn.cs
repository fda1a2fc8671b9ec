public class FguiObjAutoDespawn
{
}
