/*
 * Defines the tournament state in which the player holds the ball and may pick a target hole but
 * may not swing. Entering and leaving run only TMState's shared logic, which locks the GPS marker
 * onto the ball position.
 */
namespace Braravex.SUG.TM.StateMachine
{
    public class SelectTargetHole : TMState
    {
        public override string Name                { get { return "SelectTargetHole"; } }
        public override bool CanSelectTargetHole   { get { return true; } }
        public override bool CanSwing              { get { return false; } }
        public override bool SnapGPSToBallPosition { get { return true; } }
        public override bool HasBall               { get { return true; } }
        public override bool SnapGPSToPlayerPosition { get { return false; } }

        public SelectTargetHole ( ) { }

        public override void Enter ( )
        {
            base.Enter ( );
        }

        public override void Tick ( ) { }

        public override void Exit ( )
        {
            base.Exit ( );
        }
    }
}
