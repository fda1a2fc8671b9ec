public class ClubHonourItem
{
}
