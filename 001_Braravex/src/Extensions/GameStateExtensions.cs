using System.Collections.Generic;
using System.Linq;
using Braravex.Core;

namespace Braravex.Extensions
{
    public static class GameStateExtensions
    {
        /// <summary>
        /// One state name per line, from the top of the stack down.
        /// </summary>
        public static string ToFormattedString(this Stack<GameState> stack)
        {
            return string.Join("\n", stack.Select(state => state.Name).ToArray());
        }
    }
}
