/*
 * Builds a resetPassword GET request from an email and a language code, each escaped and sent
 * empty when null, e.g. email=a%40b.c&language=en.
 */
using System;
using Braravex.Engine.Networking;


namespace Braravex.SUG.Networking
{
	class ResetPassword : GetRequest<SimpleResponse>
	{
		public ResetPassword(string email, string languageCode) : base("resetPassword", string.Concat("email=", Escape(email), "&language=", Escape(languageCode)))
		{
		}

		private static string Escape(string value)
		{
			return value == null ? string.Empty : Uri.EscapeDataString(value);
		}
	}
}
