/*
 * An ISystem whose constructor, Tick, PostInitialize and Reset bodies are all empty, so
 * registering it adds no behaviour.
 */
using Braravex;
using UnityEngine;

namespace Braravex.SUG
{
    public class SUGAppInitializationSystem : ISystem
    {
        public SUGAppInitializationSystem()
        {
        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }
    }
}
