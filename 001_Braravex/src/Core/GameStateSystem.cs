/*
 * Drives a Stateless state machine of GameState objects and keeps a stack of states left, so that
 * a back trigger can return to them. PostInitialize has subclasses configure transitions, hooks
 * the machine's transition and unhandled-trigger callbacks, then has subclasses fire the first
 * trigger, so even that first move passes through SwitchState. SwitchState runs exit and enter
 * callbacks, pushes or pops history, and raises the stack and transition events. A GoBack with no
 * configured permit reaches OnUnhandledTrigger, which adds a permit to the top of history and
 * fires again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Stateless;
using UnityEngine;

namespace Braravex.Core
{
    public class GameStateSystem : ISystem
    {
        //The stateMachine
        protected StateMachine<GameState, GameStateTrigger> stateMachine = null;

        //The Stack
        private readonly Stack<GameState> stateHistory;

        //The GameStates
        private static readonly GameStateTrigger onGoBack = new GameStateTrigger("GoBack");
        private static readonly GameState initializing = new GameState("Initializing");


        //Delegates / Events
        public delegate void GameStateTransitionHandler(GameState source, GameState destination, GameStateTrigger trigger);
        public event Action<Stack<GameState>> OnGameStateStackUpdated;
        public event GameStateTransitionHandler OnGameStateTransition;
        public event Action<GameState> OnInitialized;
        public event Action OnBackFromRootState;

        #region Constructor

        public GameStateSystem(bool autoCreateStateMachine = true)
        {
            this.stateHistory = new Stack<GameState>();

            if(autoCreateStateMachine)
                this.stateMachine = new StateMachine<GameState, GameStateTrigger>(GameStateSystem.INITIALIZING);
        }

        #endregion

        #region Properties

        public static GameStateTrigger ON_BACK { get { return onGoBack; } }
        /// <summary>
        /// Stack enumeration starts at the top, so this is the most recently pushed state; First
        /// throws on an empty history.
        /// </summary>
        public GameState LastState { get { return this.stateHistory.First(); } }
        public GameState CurrentState { get { return stateMachine.State; } }

        protected static GameState INITIALIZING { get { return initializing; } }
        /// <summary>
        /// Back out of this state raises OnBackFromRootState instead of popping history; subclasses
        /// override it to name their root.
        /// </summary>
        protected virtual GameState ROOT_STATE { get { return INITIALIZING; } }
        private bool ENABLE_LOGGING { get { return false; } }


        #endregion

        #region SystemInterface

        public virtual void PostInitialize()
        {
            Debug.Log("PostInitialize@GameStateSystem");

            InitializeStateMachine();
            this.PostInitializeStateMachine();

            FireInitialTrigger();

            if (OnInitialized != null)
            {
                // Reports the state reached by the initial trigger, or the starting state if none
                // was fired.
                OnInitialized(this.stateMachine.State);
            }
        }

        public void Tick()
        {
        }

        public void Reset()
        {
        }

        #endregion

        #region Public
        public bool CanFire(GameStateTrigger trigger)
        {
            if (trigger == null)
            {
                throw new ArgumentNullException("trigger");
            }
            return this.stateMachine.CanFire(trigger);
        }
        
        public void Fire(GameStateTrigger trigger)
        {
            Debug.Log("FireUITrigger: " + trigger.Name);
            this.stateMachine.Fire(trigger);
        }

        public void GoBack()
        {
            // A state without a back permit sends this to OnUnhandledTrigger.
            this.stateMachine.Fire(onGoBack);
        }

        public void FlushStack()
        {
            this.stateHistory.Clear();
        }

        #endregion

        #region Protected

        protected virtual void InitializeStateMachine()
        {
        }

        protected virtual void FireInitialTrigger()
        {
            Debug.Log("FireInitialTrigger@GameStateSystem");
        }

        protected virtual void OnBackFromEmptyStack()
        {

        }

        /// <summary>
        /// Called only on the unhandled GoBack path with history present, before the back permit is
        /// added.
        /// </summary>
        protected virtual void OnBackPressed(GameState state)
        {

        }

        #endregion

        #region Private / Event Handlers

        private void PostInitializeStateMachine()
        {
            // Stateless calls OnTransitioned after each completed transition, and
            // OnUnhandledTrigger, in place of throwing, when the current state has no permit for a
            // fired trigger.
            this.stateMachine.OnTransitioned(this.OnTransition);
            this.stateMachine.OnUnhandledTrigger(this.OnUnhandledTrigger);
        }

        private void OnTransition(StateMachine<GameState, GameStateTrigger>.Transition transition)
        {
            this.SwitchState(transition.Source, transition.Destination, transition.Trigger);
        }

        private void OnUnhandledTrigger(GameState state, GameStateTrigger trigger)
        {
            // Triggers compare by reference, so only the shared onGoBack instance counts as a back
            // request.
            if (trigger == GameStateSystem.onGoBack)
            {
                // Example: A, then B, then C with no back permit on C leaves history [B, A] top
                // first; peek gives B, C gets a permit to the top of history, and refiring moves
                // to B.
                GameState historyPrevState = stateHistory.Count > 0 ? stateHistory.Peek() : null;
                if (historyPrevState != null)
                {
                    Debug.Log("On unhandled GoBack: CurrentState:" + state.Name + ", PreviousState from History:" + historyPrevState.Name);
                    this.OnBackPressed(state);
                    // The permit stays configured, so later GoBack triggers from this state take
                    // the dynamic route directly while there is history; with none they come back
                    // here.
                    this.stateMachine.Configure(state).PermitDynamicIf(trigger, this.GetBackDestinationState, () => stateHistory.Count > 0);
                    // Refiring sends the move through SwitchState, which pops history as for any
                    // back transition.
                    this.Fire(trigger);
                }
                else if(state == this.ROOT_STATE)
                {
                    Debug.Log("OnBackFromRootState");
                    if (this.OnBackFromRootState != null)
                    {
                        this.OnBackFromRootState();
                    }
                }
                else
                {
                    Debug.Log("No Views on the Stack. Do nothing.");
                }
            }
            else
            {
                // Any other unpermitted trigger only logs an error; the state is unchanged.
                Debug.LogError("OnUnhandledTrigger: State = " + state.Name + ", Trigger = " + trigger.Name);
            }
        }

        private GameState GetBackDestinationState()
        {
            return stateHistory.Peek();
        }

        private void SwitchState(GameState sourceState, GameState destinationState, GameStateTrigger trigger)
        {
            // Exit and Enter run before history changes, so their handlers see the stack as it was
            // before this move.
            sourceState.Exit();
            destinationState.Enter();

            if (trigger == GameStateSystem.ON_BACK)
            {
                if (sourceState == this.ROOT_STATE)
                {
                    Debug.Log("OnBackFromRootState");
                    if (this.OnBackFromRootState != null)
                    {
                        this.OnBackFromRootState();
                    }
                }
                else
                {
                    GameState historyState = null;
                    // Pops until the destination itself is popped or the stack is empty. Example:
                    // history [B, A] top first, back to A: pops B then A, leaving it empty.
                    while (historyState != destinationState && stateHistory.Count > 0)
                    {
                        historyState = stateHistory.Pop();
                    }
                }
            }
            else if (sourceState.IgnoreForStack == false)
            {
                // Non-back moves record the source unless it is flagged IgnoreForStack; back moves
                // never push.
                stateHistory.Push(sourceState);
            }
    
            // Runs after the push, so entering a flushing state also drops the state just left.
            if (destinationState.FlushStackOnEnter)
            {
                this.FlushStack();
            }

            if (this.OnGameStateStackUpdated != null)
            {
                // Listeners receive the live stack, not a copy.
                this.OnGameStateStackUpdated(stateHistory);
            }

            if (this.OnGameStateTransition != null)
            {
                this.OnGameStateTransition(sourceState, destinationState, trigger);
            }

            if (ENABLE_LOGGING)
            {
                StringBuilder stackBuilder = new StringBuilder();
                stackBuilder.Append(String.Format("SwitchState@UIController: {0} -> {1}: {2} (IsBackTransition= {3})", sourceState.Name, destinationState.Name, trigger.Name, trigger == GameStateSystem.ON_BACK));
                stackBuilder.AppendLine();
                stackBuilder.Append("State Stack Log: ");
                foreach (var state in stateHistory)
                {
                    stackBuilder.Append(state.ToString());
                    stackBuilder.Append(" <- ");
                }
                Debug.Log(stackBuilder.ToString());
            }
        }

        #endregion
    }
}
