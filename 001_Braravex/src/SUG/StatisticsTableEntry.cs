/*
 * Base row for statistics tables: a label plus one data object rendered with ToString. Subclasses
 * use the protected constructor and override both properties.
 */
using System;

namespace Braravex.SUG
{
	public class StatisticsTableEntry
	{
		private readonly string label;
		private readonly object data;

		public StatisticsTableEntry(string label, object data)
		{
			this.label = label;
			this.data = data;
		}

		protected StatisticsTableEntry()
		{}

		public virtual string Label {
			get { return label; }
		}

		public virtual string DataString {
			get {
				// Throws naming the label. The protected constructor leaves data null, so
				// subclasses built with it must override DataString.
				if (data == null)
					throw new Exception("No Data for StatisticsTableEntry with Label " + Label);
				return data.ToString();
			}
		}
	}
}
