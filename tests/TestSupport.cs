using Xunit;

// The engine stand-ins keep one scene and one UI tree per process, as Unity does: tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game, started once for every test that drives it, as the Player starts it.
/// </summary>
public static class TestGame
{
    private static bool started;

    public static void Start()
    {
        if (!started)
        {
            started = true;
            Player.Start();
            Player.Frames(10);
        }
    }
}
