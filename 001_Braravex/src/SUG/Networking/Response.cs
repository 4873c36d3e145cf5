/*
 * Result codes numbered in declaration order from GENERIC_ERROR at zero, so reordering changes
 * their values.
 */
namespace Braravex.SUG.Networking
{
	public enum Response
	{
		GENERIC_ERROR,
		INCORRECT_PARAMETERS,
		FAILURE,
		SUCCESS,
		WRONG_KEY,
		WRONG_METHOD,
		NO_ACCOUNT, 
		FB_ACCOUNT, 
		REGULAR_ACCOUNT,
		USERNAME_OR_EMAIL_TAKEN,
		ACCOUNT_CREATED,
		ACCOUNT_MERGED,
		FACEBOOK_USER,
		UNKNOWN_USER
	}
}
