/*
 * Removes quiet samples from the start, the end or both ends of a swing, where quiet means a
 * gravity-filtered magnitude below the threshold given at construction. The input swing is left
 * unchanged, and a new finalized swing is returned.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine.Input;
using Braravex.Extensions;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;

namespace Braravex.SUG
{
	public class RawSwingTrimmer{
		
		private readonly float trimThreshold;
		
		public RawSwingTrimmer(float trimThreshold)
		{
			this.trimThreshold = trimThreshold;
		}

		public RawSwing TrimStart(RawSwing rawSwing) {
			return Trim(rawSwing, true, false);
		}
		
		public RawSwing TrimEnd(RawSwing rawSwing) {
			return Trim(rawSwing, false, true);
		}

		public RawSwing Trim(RawSwing rawSwing) {
			return Trim(rawSwing, true, true);
		}
		
		/// <summary>
		/// Quiet samples between loud ones are kept: with threshold 1 and magnitudes 0.1, 2, 0.5,
		/// 3, 0.2, Trim gives 2, 0.5, 3. If every sample is quiet the result is empty, and the
		/// original timestamps are copied unchanged.
		/// </summary>
		private RawSwing Trim(RawSwing rawSwing, bool trimStart, bool trimEnd) {
			
			if(!trimStart && !trimEnd) {
				throw new ArgumentException("trimStart and trimEnd are both false");
			}
			
			List<AccelerometerSample> trimmedSamples = rawSwing.Samples;
			
			if(trimStart) {
				trimmedSamples = trimmedSamples.SkipWhile(x => x.GravityFilteredMagnitude < trimThreshold).ToList();
			}
			
			if(trimEnd) {
				trimmedSamples = trimmedSamples.AsEnumerable().Reverse().SkipWhile(x => x.GravityFilteredMagnitude < trimThreshold).Reverse().ToList();
			}
				
			
			return new RawSwing(trimmedSamples,
			                    rawSwing.TimeStampStart,
			                    rawSwing.TimeStampEnd,
			                    rawSwing.SampleRateMs,
			                    rawSwing.AccelerometerSamplerVersion);
		}
	}
}
