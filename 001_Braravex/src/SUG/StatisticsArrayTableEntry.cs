/*
 * Builds a statistics entry whose data text joins several values with a chosen separator, using
 * the ToString extension from Braravex.Extensions.
 */
using Braravex.Extensions;

namespace Braravex.SUG
{
	public class StatisticsArrayTableEntry : StatisticsTableEntry
	{
		private readonly string label;
		private readonly string dataSeparator;
		/// <summary>
		/// When the caller passes an array explicitly, that same array is kept, so later changes to
		/// it show in DataString.
		/// </summary>
		private readonly object[] data;

		public StatisticsArrayTableEntry(string label, string dataSeparator, params object[] data)
		{
			this.label = label;
			this.dataSeparator = dataSeparator;
			this.data = data;
		}

		public override string Label {
			get { return label; }
		}

		public override string DataString {
			get { return data.ToString(dataSeparator); }
		}
	}
}
