/*
 * Holds the state saved between sessions: the player settings and three tutorial-completion flags.
 * A fresh instance starts with default settings and all three tutorials marked as not completed.
 */
using Braravex.SUG.Persistency;
using Newtonsoft.Json;

namespace Braravex.SUG.Persistency
{
	public class DefaultPlayerSettings : PlayerSettings
	{
		/// <summary>
		/// Default settings are not left-handed, an empty language, no tournament subscriptions and
		/// push messages allowed.
		/// </summary>
		[JsonConstructor]
		public DefaultPlayerSettings():
			base(false, string.Empty, new int[]{}, true)
		{
		}
	}
	
	public class PersistentData
	{
		[JsonProperty]
		private readonly PlayerSettings playerSettings;
		
        [JsonProperty]
        public bool hasCompletedIntroTutorial;
		
        [JsonProperty]
        public bool hasCompletedDrivingRangeTutorial;
		
		[JsonProperty]
		public bool hasCompletedTournamentTutorial;
		
		[JsonConstructor]
		public PersistentData()
		{
			this.playerSettings = new DefaultPlayerSettings();
			this.hasCompletedIntroTutorial = false;
			this.hasCompletedDrivingRangeTutorial = false;
			this.hasCompletedTournamentTutorial = false;
		}
		
		[JsonIgnore]
		public PlayerSettings PlayerSettings
		{
			get { return playerSettings; }
		}
	}
}
