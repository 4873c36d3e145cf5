/*
 * A tournament state in which the player has no ball, cannot swing, cannot pick a target hole and
 * has no GPS snapping. Enter subscribes to the server player-state polling and unlocks rotation of
 * both the target view and the GPS marker; Exit removes the subscription. Each polled state is
 * checked: one that allows swinging fires ON_OBTAIN_BALL, the END state fires ON_FINISHED, and
 * anything else leaves this state in place.
 */
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.SUG.Map;
using Braravex.SUG.TM.Networking;

using Parse;

using UnityEngine;

namespace Braravex.SUG.TM.StateMachine
{
    public class CollectBall : TMState
    {
        #region implemented abstract members of TMState
        public override string Name
        {
            get
            {
                return "CollectBall";
            }
        }

        public override bool CanSwing
        {
            get
            {
                return false;
            }
        }

        public override bool HasBall
        {
            get
            {
                return false;
            }
        }

        public override bool CanSelectTargetHole
        {
            get
            {
                return false;
            }
        }

        public override bool SnapGPSToBallPosition
        {
            get
            {
                return false;
            }
        }

        public override bool SnapGPSToPlayerPosition
        {
            get
            {
                return false;
            }
        }

        private void CheckState(Ticker ticker)
        {
        }

        public override void Enter()
        {
            base.Enter();

            // Removed in Exit; the handler fires triggers, so it must not stay attached once the
            // state is left.
            Main.GetSystem<TournamentPlayerPollingService>().OnPlayerStateUpdated += HandleOnServerPlayerStateUpdated;

            // Don't allow user rotate when collect ball state
            Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation(false);

            // GPS marker rotate with compass
            Main.GetSystem<GPSPositionMarkerDrawerSystem>().EnableLockRotation(false);
        }

        public override void Tick()
        {
        }

        public override void Exit()
        {
            base.Exit();

            Main.GetSystem<TournamentPlayerPollingService>().OnPlayerStateUpdated -= HandleOnServerPlayerStateUpdated;
        }

        #endregion

        /// <summary>
        /// Moves on when the server-side state allows a swing, and ends when the server reports the
        /// end (swings used up); any other update is ignored.
        /// </summary>
        private void HandleOnServerPlayerStateUpdated(TMState state)
        {
            // CanSwing is checked first, so END only counts when the polled state does not allow a
            // swing.
            if (state.CanSwing)
            {
                Fire(TMTrigger.ON_OBTAIN_BALL);
            }
            else if (state == ParseState(ServerPlayerState.END))
            {
                Fire(TMTrigger.ON_FINISHED);
            }
        }
    }
}
