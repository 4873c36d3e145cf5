/*
 * A marker component with no members of its own, deriving from TagComponent.
 */
using Braravex.Core;
namespace Braravex.SUG.Map
{
	public class OnlineMapsRootTag : TagComponent
	{
	}
}
