/*
 * Enumerates event kinds; UNDEFINED is first, so it is the enum's default value.
 */
using UnityEngine;
namespace Braravex.SUG
{
	public enum EventType {
		UNDEFINED,
		SUCCESS,
		WARNING,
		INFO
	}
}
