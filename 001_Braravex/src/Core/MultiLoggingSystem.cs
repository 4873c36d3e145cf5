/*
 * Broadcasts each payload to every registered logger in registration order. Loggers can only be
 * added by subclasses through the protected AddLogger overloads, and the system does nothing on
 * tick, post-initialize or reset.
 */
using System.Collections.Generic;

namespace Braravex.Core
{
	public class MultiLoggingSystem : ISystem
	{
		private readonly List<IPayloadLogger> loggers;

		public MultiLoggingSystem()
		{
			loggers = new List<IPayloadLogger>();
		}

		public int LoggerCount
		{
			get { return loggers.Count; }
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

		public void LogPayload(string dataHeader, Dictionary<string, object> data)
		{
			foreach (var logger in loggers)
			{
				logger.Log(dataHeader, data);
			}
		}

		protected void AddLogger<T>() where T : IPayloadLogger, new()
		{
			var logger = new T();
			AddLogger(logger);
		}

		protected void AddLogger(IPayloadLogger logger)
		{
			loggers.Add(logger);
		}
	}
}
