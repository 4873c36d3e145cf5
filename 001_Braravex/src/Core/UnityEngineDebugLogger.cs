/*
 * Logs a payload to the Unity console: the header line, then the data formatted by a ToString
 * extension with ': ' and newline separators.
 */
using System.Collections.Generic;
using System.Text;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.Core
{
	public class UnityEngineDebugLogger : IPayloadLogger
	{
		public void Log(string header, Dictionary<string, object> data)
		{
			var bld = new StringBuilder();
			bld.AppendLine(header);
			bld.Append(data.ToString(": ", "\n"));
			UnityEngine.Debug.Log(bld.ToString());
		}
	}
}
