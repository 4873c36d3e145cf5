/*
 * Builds an isRegistered GET request from a Facebook id and an email. Escape percent-encodes each
 * value and sends null as empty, e.g. fb_id=&email=a%40b.c.
 */
using System;
using Braravex.Engine.Networking;


namespace Braravex.SUG.Networking
{
	class IsFBRegistered : GetRequest<IsFBRegisteredResponse>
	{
		public IsFBRegistered(string facebookId, string email) : base("isRegistered", string.Concat("fb_id=", Escape(facebookId), "&email=", Escape(email)))
		{
		}

		private static string Escape(string value)
		{
			return value == null ? string.Empty : Uri.EscapeDataString(value);
		}
	}
}
