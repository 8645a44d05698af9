using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The engine stand-in and the game keep static state: tests that run the game in this process share this
    /// collection and run alone. The others start the Player as its own process and run side by side.
    /// </summary>
    [CollectionDefinition("Game in this process", DisableParallelization = true)]
    public class GameInThisProcess
    {
    }
}
