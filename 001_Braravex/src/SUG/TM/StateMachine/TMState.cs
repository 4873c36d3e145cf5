/*
 * Base class for tournament states. Each subclass declares constant capability flags, and Enter
 * and Exit use the two GPS snap flags to lock and release the position marker before raising
 * OnEnter or OnExit. A state cannot reach the machine by itself: Link injects delegates for firing
 * triggers, reading tournament data and mapping a server player state to a state, and Data, Fire
 * and ParseState just invoke them.
 */
using Braravex.Engine.Map;
using Braravex.SUG.Map;
using Braravex.SUG.Networking;
using Braravex.SUG.TM.Networking;
using System;
using UnityEngine;

namespace Braravex.SUG.TM.StateMachine
{
    public abstract class TMState
    {
        /// <summary>
        /// All three delegates stay null until Link is called, so using Data, Fire or ParseState
        /// before that throws a NullReferenceException.
        /// </summary>
        private System.Action<TMTrigger> fireTrigger;
        private System.Func<TournamentData> getData;
        private System.Func<ServerPlayerState, TMState> parseState;

        public abstract string Name                  { get; }

        public abstract bool HasBall                 { get; }
        public abstract bool CanSelectTargetHole     { get; }
        public abstract bool SnapGPSToBallPosition   { get; }
        public abstract bool SnapGPSToPlayerPosition { get; }
        public abstract bool CanSwing                { get; }

        public abstract void Tick ( );

        public event System.Action<TMState> OnEnter;
        public event System.Action<TMState> OnExit;

        public virtual bool IsActiveState            { get { return true; } }

        protected TournamentData Data                { get { return getData ( ); } }

        /// <summary>
        /// The abstract flags are read in the base constructor, before any subclass constructor
        /// body runs. Every subclass shown returns constants, so a state with both snap flags true
        /// fails as soon as it is constructed.
        /// </summary>
        public TMState ( )
        {
            if ( SnapGPSToBallPosition && SnapGPSToPlayerPosition )
            {
                throw new System.Exception ( "InvalidState@" + GetType().ToString ( ) + ": Can't enable SnapGPSToBallPosition and SnapGPSToPlayerPosition at the same time!" );
            }
        }

        public void Link ( 
            System.Action<TMTrigger> fireTrigger, 
            System.Func<TournamentData> getData, 
            System.Func<ServerPlayerState, TMState> parseState 
        )
        {
            this.fireTrigger = fireTrigger;
            this.getData = getData;
            this.parseState = parseState;
        }

        public virtual void Enter ( )
        {
            Engine.Map.GeoPoint ballPosition = Main.GetSystem<Networking.TournamentPlayerPollingService> ( ).CurrentBallLocation;
            Engine.Map.GeoPoint playerPosition = Main.GetSystem<Networking.TournamentPlayerPollingService> ( ).CurrentLocation;

            // Ball snapping would win if both flags were true, though the constructor already
            // rejects that; with neither flag set, the marker is left as it is.
            if ( SnapGPSToBallPosition )
            {
                Debug.Log ( "SnapGPSToBallPosition: PlayerCurrentLocation=" + playerPosition.ToCoordinateString ( ) + ", ballPosition=" + ballPosition.ToCoordinateString ( ) );
                Main.GetSystem<GPSPositionMarkerDrawerSystem> ( ).EnableLockPosition ( true, ballPosition );
            }
            else if ( SnapGPSToPlayerPosition )
            {
                Debug.Log ( "SnapGPSToPlayerPosition: PlayerCurrentLocation=" + playerPosition.ToCoordinateString ( ) + ", ballPosition=" + ballPosition.ToCoordinateString ( ) );
                Main.GetSystem<GPSPositionMarkerDrawerSystem> ( ).EnableLockPosition ( true, playerPosition );
            }

            // Raised after the marker lock is applied; every subclass shown calls base.Enter at
            // its start.
            if ( OnEnter != null )
            {
                OnEnter ( this );
            }
        }

        public virtual void Exit ( )
        {
            if ( SnapGPSToBallPosition || SnapGPSToPlayerPosition )
            {
                Main.GetSystem<GPSPositionMarkerDrawerSystem> ( ).EnableLockPosition ( false );
            }

            if ( OnExit != null )
            {
                OnExit ( this );
            }
        }

        protected void Fire ( TMTrigger trigger ) { fireTrigger ( trigger ); }
        protected TMState ParseState ( ServerPlayerState state ) { return parseState ( state ); }
    }
}
