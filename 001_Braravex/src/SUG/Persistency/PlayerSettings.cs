/*
 * Stores the player's handedness, language, subscribed tournaments and push-message consent,
 * serialized through the JsonProperty fields and rebuilt through the constructor.
 */
using Newtonsoft.Json;

namespace Braravex.SUG.Persistency
{
	public class PlayerSettings
	{
		[JsonProperty]
		public bool isLeftHanded;
		
		[JsonProperty]
		public string currentLanguage;
		
		/// <summary>
		/// Stored exactly as passed in, including null; the default settings pass an empty array.
		/// </summary>
		[JsonProperty]
		public int[] subscribedToTournaments;

		[JsonProperty]
		public bool allowsPushMessages;
		
		[JsonConstructor]
		public PlayerSettings (bool isLeftHanded, string currentLanguage, int[] subscribedToTournaments, bool allowsPushMessages)
		{
			this.isLeftHanded = isLeftHanded;
			this.currentLanguage = currentLanguage;
			this.subscribedToTournaments = subscribedToTournaments;
			this.allowsPushMessages = allowsPushMessages;
		}
	}
}
