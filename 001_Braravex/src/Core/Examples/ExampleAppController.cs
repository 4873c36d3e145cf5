/*
 * Example entrypoint that registers sound, hashing and test UI and game state systems during
 * InitializeSystems.
 */
using Braravex.Core.Testing;
using Braravex.Core.UI;
using Braravex.Core.UI.Testing;
using Braravex.Unity.Engine;
using Braravex.Unity.Engine.Audio;
using UnityEngine;

namespace Braravex.Core.Examples
{
    public class ExampleAppController : AppController
    {
	    protected override void InitializeSystems()
	    {
		    base.InitializeSystems();

			VersionNumberHandler.Init(true, 10f, TextAnchor.LowerLeft);
		    Locator.Add<SoundSystem>(new SoundSystem(16, false, false));
			
		    Locator.Add<HashingSystem>();
            // Registered under the base type, so GetSystem<UISystem> returns the test
            // implementation.
            Locator.Add<UISystem, TestUISystem>();
			Locator.Add<GameStateSystem, TestGameStateSystem>();
		}
    }
}
