/*
 * An ISystem whose constructor, Tick, PostInitialize and Reset bodies are all empty, so
 * registering it adds no behaviour.
 */
using Braravex;
using UnityEngine;

namespace Braravex.SUG
{
    public class SUGSceneManagementSystem : ISystem
    {
        public SUGSceneManagementSystem()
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
