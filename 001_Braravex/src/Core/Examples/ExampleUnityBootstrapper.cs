/*
 * Bootstrapper that supplies an ExampleAppController through the GetAppController override.
 */
using UnityEngine;

namespace Braravex.Core.Examples
{
    public class ExampleUnityBootstrapper : UnityBootstrapper
    {
        protected override AppController GetAppController()
        {
            return new ExampleAppController();
        }
    }
}
