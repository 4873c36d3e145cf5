/*
 * Declares an averaging contract: samples are added or cleared, or initialized from one value.
 */
namespace Dalvavio.Tools.Data
{
	public interface IMovingAverage
	{
		float Average { get; }

		void AddSample(float val);
		void ClearSamples();

		void InitializeSamples(float val);
	}
}
