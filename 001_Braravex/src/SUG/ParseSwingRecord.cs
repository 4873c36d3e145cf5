/*
 * Wraps a RecordedEvaluatedSwing given at construction and returns that same object from Data.
 */
namespace Braravex.SUG
{
	public class ParseSwingRecord
	{
		private readonly RecordedEvaluatedSwing SwingJson;
		
		public ParseSwingRecord(RecordedEvaluatedSwing swingJson)
		{
			SwingJson = swingJson;
		}
		
		public RecordedEvaluatedSwing Data
		{
			get { return SwingJson; }
		}
	}
}
