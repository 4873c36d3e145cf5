/*
 * Named state used as a state machine key, compared by reference since equality is not overridden.
 * It raises OnEnter and OnExit when GameStateSystem switches into or out of it, and carries two
 * flags that system reads for its history stack.
 */
using System;

namespace Braravex.Core
{
    public class GameState
    {
        private readonly string name;
        private readonly bool flushStackOnEnter;
        private readonly bool ignoreForStack;
    

        /// <summary>
        /// flushStackOnEnter clears history when this state is entered; ignoreStack keeps it from
        /// being pushed when left by a non-back trigger.
        /// </summary>
        public GameState(string name, bool flushStackOnEnter = false, bool ignoreStack = false)
        {
            this.name = name;
            this.flushStackOnEnter = flushStackOnEnter;
            this.ignoreForStack = ignoreStack;
        }

        public event Action<GameState> OnEnter;
        public event Action<GameState> OnExit;

        public string Name { get { return name; } }
        public bool FlushStackOnEnter { get { return flushStackOnEnter; } }
        public bool IgnoreForStack { get { return ignoreForStack; } }

        public void Enter()
        {
            if (OnEnter != null)
            {
                OnEnter(this);
            }
        }

        public void Exit()
        {
            if (OnExit != null)
            {
                OnExit(this);
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
