/*
 * Shared trigger instances for the test machine; triggers compare by reference, so callers must
 * use these fields, not new instances.
 */
namespace Braravex.Core.Testing
{
    public static class TestGameStateTriggers
    {
        public static readonly GameStateTrigger LAUNCH_GAME = new GameStateTrigger("LAUNCH_GAME");

        public static readonly GameStateTrigger GOTO_A = new GameStateTrigger("GOTO_A");
        public static readonly GameStateTrigger GOTO_B = new GameStateTrigger("GOTO_B");
        public static readonly GameStateTrigger GOTO_C = new GameStateTrigger("GOTO_C");
    }
}
