/*
 * Named trigger for GameStateSystem; with no equality override, instances compare by reference.
 */
namespace Braravex.Core
{
    public class GameStateTrigger
    {
        private readonly string name;
    
        public GameStateTrigger(string name)
        {
            this.name = name;
        }
        
        public string Name { get{ return this.name; } }
    }
}
