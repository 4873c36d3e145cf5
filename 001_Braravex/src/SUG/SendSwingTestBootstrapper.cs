/*
 * Bootstraps the scene with SendSwingTestController as its AppController, which registers the
 * swing test systems.
 */
using Braravex.Engine.Networking;
using Braravex.IO;
using Braravex.SUG.Networking;

namespace Braravex.SUG
{
	public class SendSwingTestBootstrapper : UnityBootstrapper
	{
	    protected override AppController GetAppController()
		{
            return new SendSwingTestController();
		}
	}
}
