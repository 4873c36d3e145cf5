/*
 * Builds a register GET request from profile fields. One constructor sends a password, and the
 * other sends fb_id and fb_token in its place. Both escape every value and keep the same field
 * order.
 */
using System;
using Braravex.Engine.Networking;


namespace Braravex.SUG.Networking
{
	class Register : GetRequest<RegisterResponse>
	{
		/// <summary>
		/// Query order is nickname, email, password, firstname, lastname, phone_number,
		/// date_of_birth, cities_interested, language, os; null fields are sent as empty values.
		/// </summary>
		public Register(string nickname, string email, string password, string firstName, string lastName, string phoneNumber, string dateOfBirth, string citiesInterested, string language, string operatingSystem) : base("register", string.Concat("nickname=", Escape(nickname), "&email=", Escape(email), "&password=", Escape(password), "&firstname=", Escape(firstName), "&lastname=", Escape(lastName), "&phone_number=", Escape(phoneNumber), "&date_of_birth=", Escape(dateOfBirth), "&cities_interested=", Escape(citiesInterested), "&language=", Escape(language), "&os=", Escape(operatingSystem)))
		{
		}
		
		/// <summary>
		/// Takes eleven strings where the other overload takes ten, so the argument count picks the
		/// overload; fb_id and fb_token take the place of password.
		/// </summary>
		public Register(string nickname, string email, string facebookId, string facebookToken, string firstName, string lastName, string phoneNumber, string dateOfBirth, string citiesInterested, string language, string operatingSystem) : base("register", string.Concat("nickname=", Escape(nickname), "&email=", Escape(email), "&fb_id=", Escape(facebookId), "&fb_token=", Escape(facebookToken), "&firstname=", Escape(firstName), "&lastname=", Escape(lastName), "&phone_number=", Escape(phoneNumber), "&date_of_birth=", Escape(dateOfBirth), "&cities_interested=", Escape(citiesInterested), "&language=", Escape(language), "&os=", Escape(operatingSystem)))
		{
		}

		/// <summary>
		/// Uri.EscapeDataString percent-encodes characters such as &amp; and =, so a value
		/// containing them stays one field; null maps to empty.
		/// </summary>
		private static string Escape(string value)
		{
			return value == null ? string.Empty : Uri.EscapeDataString(value);
		}
    }
}
