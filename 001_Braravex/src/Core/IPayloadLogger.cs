/*
 * Declares a logger contract that takes a header and a payload of named values.
 */
using System.Collections.Generic;

namespace Braravex.Core
{
	public interface IPayloadLogger
	{
		void Log (string header, Dictionary<string, object> data);
	}
}
