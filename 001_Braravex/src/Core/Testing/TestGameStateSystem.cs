/*
 * Sample state machine: launch moves Initializing to A, A reaches B or C, B reaches C, C reaches A
 * or B. Firing the launch trigger at start leaves the system in A with Initializing in history.
 */
namespace Braravex.Core.Testing
{
    public class TestGameStateSystem : GameStateSystem
    {
        public TestGameStateSystem() : base()
        {
        }

        protected override void InitializeStateMachine()
        {
            base.InitializeStateMachine();

            stateMachine.Configure(GameStateSystem.INITIALIZING)
                .Permit(TestGameStateTriggers.LAUNCH_GAME, TestGameStates.STATE_A);


            stateMachine.Configure(TestGameStates.STATE_A)
                .Permit(TestGameStateTriggers.GOTO_B, TestGameStates.STATE_B)
                .Permit(TestGameStateTriggers.GOTO_C, TestGameStates.STATE_C);

            stateMachine.Configure(TestGameStates.STATE_B)
                .Permit(TestGameStateTriggers.GOTO_C, TestGameStates.STATE_C);

            // Back from C uses a fixed permit to A, so SwitchState pops history through A rather
            // than returning to the previous state.
            stateMachine.Configure(TestGameStates.STATE_C)
                .Permit(TestGameStateTriggers.GOTO_A, TestGameStates.STATE_A)
                .Permit(TestGameStateTriggers.GOTO_B, TestGameStates.STATE_B)
                .Permit(GameStateSystem.ON_BACK, TestGameStates.STATE_A);
        }

        protected override void FireInitialTrigger()
        {
            base.FireInitialTrigger();

            this.Fire(TestGameStateTriggers.LAUNCH_GAME);
        }
    }
}
