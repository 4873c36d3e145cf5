/*
 * The three test states, shared instances used as state machine keys by reference.
 */
namespace Braravex.Core.Testing
{
    public static class TestGameStates
    {
        public static readonly GameState STATE_A = new GameState("STATE_A");
        public static readonly GameState STATE_B = new GameState("STATE_B");
        public static readonly GameState STATE_C = new GameState("STATE_C");
    }
}
