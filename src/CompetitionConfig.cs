public class CompetitionConfig
{
}
