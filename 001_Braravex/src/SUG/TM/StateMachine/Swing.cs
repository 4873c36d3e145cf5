/*
 * Defines the tournament state in which the player holds the ball and may both swing and change
 * the target hole, with the GPS marker locked to the ball.
 */
using Braravex.Engine.Map;
using Braravex.SUG;
using Braravex.SUG.Map;
using Braravex.SUG.Networking;
using UnityEngine;

namespace Braravex.SUG.TM.StateMachine
{
    public class Swing : TMState
    {
        public Swing ( ) { }

        public override string Name                { get { return "Swing"; } }
        public override bool CanSelectTargetHole   { get { return true; } }
        public override bool CanSwing              { get { return true; } }
        public override bool SnapGPSToBallPosition { get { return true; } }
        public override bool SnapGPSToPlayerPosition { get { return false; } }
        public override bool HasBall               { get { return true; } }

        public override void Enter ( )
        {
            base.Enter ( );
        }

        public override void Tick ( ) { }

        public override void Exit ( )
        {
            // base.Exit releases the position lock first; then the rotation locks of both the
            // target rotator and the marker drawer are switched off, whether or not they were on.
            base.Exit ( );
            Main.GetSystem<RotateTargetWithGPSMarkerSystem> ( ).EnableLockRotation ( false );
            Main.GetSystem<GPSPositionMarkerDrawerSystem> ( ).EnableLockRotation ( false );
        }
    }
}
