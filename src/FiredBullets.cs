public class FiredBullets
{
}
