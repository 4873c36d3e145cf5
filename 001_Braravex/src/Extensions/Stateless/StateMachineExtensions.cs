using System.Linq;
using Stateless;

namespace Braravex.Extensions.Stateless
{
    public static class StateMachineExtensions
    {
        /// <summary>
        /// Whether the machine is in any of the states (or one of their substates).
        /// </summary>
        public static bool IsInAnyState<TState, TTrigger>(this StateMachine<TState, TTrigger> stateMachine, params TState[] states)
        {
            return states.Any(stateMachine.IsInState);
        }
    }
}
