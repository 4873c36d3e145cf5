/*
 * The tournament state before play reaches the first hole: no ball, no swing, no hole selection
 * and no GPS snapping. Enter subscribes to the server player-state polling and Exit unsubscribes,
 * so the handler runs only while this state is active. Unlike CollectBall, it ignores an END state
 * and leaves the rotation locks as they are.
 */
using Braravex.Engine;
using Braravex.SUG.TM.Networking;

using Parse;

using UnityEngine;

namespace Braravex.SUG.TM.StateMachine
{
    public class FirstHole : TMState
    {
        #region implemented abstract members of TMState
        public override string Name
        {
            get
            {
                return "FirstHole";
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

            TournamentPlayerPollingService pollingService = Main.GetSystem<TournamentPlayerPollingService>();
            // The handler is a method, so the same delegate can be removed in Exit.
            pollingService.OnPlayerStateUpdated += HandleOnServerPlayerStateChanged;
        }

        public override void Tick()
        {
        }

        public override void Exit()
        {
            base.Exit();

            TournamentPlayerPollingService pollingService = Main.GetSystem<TournamentPlayerPollingService>();
            pollingService.OnPlayerStateUpdated -= HandleOnServerPlayerStateChanged;
        }

        #endregion
        private void HandleOnServerPlayerStateChanged(TMState state)
        {
            // Only a polled state that allows a swing moves on, firing ON_OBTAIN_BALL; any other
            // state is ignored.
            if (state.CanSwing)
            {
                Fire(TMTrigger.ON_OBTAIN_BALL);
            }
        }
    }
}
