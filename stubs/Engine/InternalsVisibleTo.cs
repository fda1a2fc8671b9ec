// The Unity player stand-in (stubs/Player) and the tests drive the engine stand-ins through
// their internal members (the frame loop, clicks, the screen tree).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
