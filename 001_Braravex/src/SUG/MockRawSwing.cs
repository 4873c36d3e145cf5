/*
 * Builds a finalized test swing of ten generated samples at a 20 ms interval.
 */
using Braravex.Engine.Input;
using Braravex.Extensions;

namespace Braravex.SUG
{
	public class MockRawSwing : RawSwing
	{
		public MockRawSwing () : base(20, "-1")
		{
			for(int i= 0; i < 10; ++i){
				AddSample(new AccelerometerSample(i, i, i, 0, 0, 0));
			}

			Finalize();
		}
	}
}
