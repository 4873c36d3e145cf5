/*
 * Gives a statistics entry with an empty label and empty data; overriding both properties avoids
 * the base class's throw on null data.
 */
namespace Braravex.SUG
{
	public class EmptyStatisticsTableEntry : StatisticsTableEntry
	{
		public EmptyStatisticsTableEntry()
		{}

		public override string Label {
			get { return string.Empty; }
		}

		public override string DataString {
			get { return string.Empty; }
		}
	}
}
