/*
 * Holds a token string set once at construction and read through Token.
 */
namespace Braravex.SUG
{
	public class ReplayToken
	{
		private readonly string token;
		
		public ReplayToken(string token)
		{
			this.token = token;
		}
		
		public string Token
		{
			get { return token; }
		}
	}
}
