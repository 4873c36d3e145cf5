/*
 * Empty MonoBehaviour with no behaviour; subtypes such as UIRootTag serve purely as marker
 * components.
 */
using UnityEngine;

namespace Braravex.Core
{
	public class TagComponent : MonoBehaviour
	{
		public TagComponent ()
		{}
	}
}
