/*
 * Provides exactly three tournament states as fixed instances; the sealed class and private
 * constructor allow no others, so comparing with == against these fields is a reference check.
 * Only ACTIVE permits participation, and OVER displays as FINISHED.
 */
namespace Braravex.SUG.TM
{
    public sealed class TournamentState
	{
        public static readonly TournamentState NOT_STARTED = new TournamentState("NOT_STARTED", false);
		public static readonly TournamentState ACTIVE = new TournamentState("ACTIVE", true);
		public static readonly TournamentState OVER = new TournamentState("FINISHED", false);

		private readonly string displayName;
		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}

		private readonly bool canParticipate;
		public bool CanParticipate
        {
			get
			{
				return canParticipate;
			}
        }

		private TournamentState(string displayName, bool canParticipate)
        {
			this.displayName = displayName;
			this.canParticipate = canParticipate;
        }

		public override string ToString()
		{
			return string.Format("[EventLocationState: DisplayName={0}]", DisplayName);
		}
	}
}
