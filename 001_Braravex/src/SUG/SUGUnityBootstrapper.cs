/*
 * Hands the base bootstrapper a new SUGAppController to use.
 */
using Braravex;
namespace Braravex.SUG{
	public class SUGUnityBootstrapper : UnityBootstrapper {

		protected override AppController GetAppController() {
        	return new SUGAppController();
    	}
	}
}
