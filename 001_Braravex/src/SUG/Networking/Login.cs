/*
 * Builds a login GET request with email, password, fb_id and fb_token, each escaped. Omitted
 * Facebook values default to null and are sent empty, as in &fb_id=&fb_token=.
 */
using System;
using Braravex.Engine.Networking;


namespace Braravex.SUG.Networking
{
	public class Login : GetRequest<LoginResponse>
	{
		public Login (string email, string password, string facebookId=null, string facebookToken=null) : base ("login", "email=" + Escape(email) + "&password=" + Escape(password) + "&fb_id=" + Escape(facebookId) + "&fb_token=" + Escape(facebookToken))
		{
		}

		private static string Escape(string value)
		{
			return value == null ? string.Empty : Uri.EscapeDataString(value);
		}
	}
}
