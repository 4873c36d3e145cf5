/*
 * Defines an inactive tournament state with no ball and no actions allowed; entering it switches
 * the GPS marker back to the device location and halts network polling.
 */
namespace Braravex.SUG.TM.StateMachine
{
    public class Standby : TMState
    {
        public Standby ( ) { }

        public override string Name                { get { return "Standby"; } }
        public override bool IsActiveState         { get { return false; } }
        public override bool CanSwing              { get { return false; } }
        public override bool HasBall               { get { return false; } }
        public override bool CanSelectTargetHole   { get { return false; } }
        public override bool SnapGPSToBallPosition { get { return false; } }
        public override bool SnapGPSToPlayerPosition { get { return false; } }

        public override void Enter ( )
        {
            base.Enter ( );
            // Gives the marker drawer the LocationInputProvider system; no snap flag is set, so
            // TMState.Enter applies no position lock in this state.
            Main.GetSystem<Braravex.SUG.Map.GPSPositionMarkerDrawerSystem>().LocationProvider = Main.GetSystem<LocationInputProvider>();
            // Stops the same four polling services that Initializing.Exit resumes.
            Main.GetSystem<Braravex.SUG.Networking.SendPositionPollingService> ( ).Stop ( );
            Main.GetSystem<Networking.TournamentPlayerPollingService> ( ).Stop ( );
            Main.GetSystem<WorldDataPollingService> ( ).Stop ( );
            Main.GetSystem<Braravex.SUG.Networking.TournamentSwingsPollingService> ( ).Stop ( );
        }

        public override void Tick ( ) { }

        public override void Exit ( ) { base.Exit ( ); }
    }
}
