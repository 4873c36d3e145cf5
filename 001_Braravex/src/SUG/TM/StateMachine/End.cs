/*
 * The last tournament state: it reports no ball and allows no swing, hole selection or GPS
 * snapping, and its Enter and Exit only call the base class. It fires no trigger itself, so it
 * does not move the machine on.
 */
using UnityEngine;

namespace Braravex.SUG.TM.StateMachine
{
    public class End : TMState
    {
        #region implemented abstract members of TMState
        public override string Name
        {
            get
            {
                return "End";
            }
        }

        /// <summary>
        /// With every flag false, anything that checks the current state before a swing or a hole
        /// selection stays blocked here.
        /// </summary>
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

        public override void Enter()
        {
            base.Enter();
        }

        public override void Tick()
        {
        }

        public override void Exit()
        {
            base.Exit();
        }
        #endregion
    }
}
