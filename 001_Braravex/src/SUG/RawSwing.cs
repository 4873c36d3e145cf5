/*
 * Records one swing as an ordered list of accelerometer samples, with a start time, an end time, a
 * sample interval in milliseconds and a sampler version string. A swing is filled through
 * AddSample until Finalize stamps the end time and locks it; the JSON constructor and
 * GetLastSamples produce swings that are locked from the start. The remaining properties are
 * read-only summaries recomputed from the samples on every access: per-axis sequences, minima,
 * maxima and average magnitudes, both raw and gravity-filtered. isFinalized is not serialized, and
 * the JSON constructor restores it as true.
 */
using System.Collections.Generic;
using Braravex.Engine.Input;
using Braravex.Extensions;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;

namespace Braravex.SUG
{
	public class RawSwing {
		
		#region Properties		
		
		[JsonProperty]
		private readonly List<AccelerometerSample> samples;
		
		[JsonProperty]
		private readonly System.DateTime timeStampStart;

		[JsonProperty]
		private System.DateTime timeStampEnd;

		[JsonProperty]
		private readonly int sampleRateMs;
		
		[JsonProperty]
		private readonly string accelerometerSamplerVersion;

		/// <summary>
		/// Once true, AddSample throws; no code sets it back to false.
		/// </summary>
		private bool isFinalized;
		
		#endregion
				
				
		#region Constructor
		/// <summary>
		/// The start time is taken at construction, and the initial sample is added before any
		/// finalizing, so a swing built this way holds at least one sample.
		/// </summary>
		public RawSwing(int sampleRateMs, AccelerometerSample initialSample, string accelerometerSamplerVersion){
			this.sampleRateMs = sampleRateMs;
			this.samples = new List<AccelerometerSample>();
			this.timeStampStart = System.DateTime.Now;
			this.accelerometerSamplerVersion = accelerometerSamplerVersion;
			
			this.AddSample(initialSample);
		}

		/// <summary>
		/// Used for deserialization and for derived swings; the given list is stored as is, not
		/// copied, and the swing is finalized at once.
		/// </summary>
		[JsonConstructor]
		public RawSwing(List<AccelerometerSample> samples, System.DateTime timeStampStart, System.DateTime timeStampEnd, int sampleRateMs, string accelerometerSamplerVersion){
			this.samples = samples;
			this.timeStampStart = timeStampStart;
			this.timeStampEnd = timeStampEnd;
			this.sampleRateMs = sampleRateMs;
			this.accelerometerSamplerVersion = accelerometerSamplerVersion;
			
			this.isFinalized = true;
		}
		
		//Mock constructor. Do not use when finished.
		protected RawSwing(int sampleRateMs, string accelerometerSamplerVersion){
			this.sampleRateMs = sampleRateMs;
			this.samples = new List<AccelerometerSample>();
			this.timeStampStart = System.DateTime.Now;
			this.accelerometerSamplerVersion = accelerometerSamplerVersion;
		}
		
		#endregion
		
		
		#region Accessors
				
		/// <summary>
		/// Returns the internal list itself, so changes made through it alter this swing directly.
		/// </summary>
		[JsonIgnore]
		public List<AccelerometerSample> Samples {
			get {
				return samples;
			}
		}
		
		[JsonIgnore]
		public int SampleRateMs {
			get {
				return sampleRateMs;
			}
		}
		
		[JsonIgnore]
		public string AccelerometerSamplerVersion {
			get {
				return accelerometerSamplerVersion;
			}
		}
		
		#endregion
		
		
		#region Properties
		
		//X
		[JsonIgnore]
		public IEnumerable<float> ValuesX {
			get {
				// Lazy projection: each enumeration reads the current samples again.
				return Samples.Select(x => x.X);
			}
		}
		
		[JsonIgnore]
		public IEnumerable<float> ValuesY {
			get {
				return Samples.Select(x => x.Y);
			}
		}
		
		[JsonIgnore]
		public IEnumerable<float> ValuesZ {
			get {
				return Samples.Select(x => x.Z);
			}
		}
		
		[JsonIgnore]
		public IEnumerable<Vector3> Values {
			get {
				return Samples.Select(x => x.Value);
			}
		}

		
		/// <summary>
		/// Each min and max property rescans all samples on every read; with no samples, LINQ Min
		/// and Max throw InvalidOperationException.
		/// </summary>
		[JsonIgnore]
		public float XMin {
			get {
				return ValuesX.Min ();
			}
		}
		
		[JsonIgnore]
		public float YMin {
			get {
				return ValuesY.Min ();
			}
		}
		
		[JsonIgnore]
		public float ZMin {
			get {
				return ValuesZ.Min ();
			}
		}

		[JsonIgnore]
		public float XMax {
			get {
				return ValuesX.Max ();
			}
		}
		
		[JsonIgnore]
		public float YMax {
			get {
				return ValuesY.Max ();
			}
		}
		
		[JsonIgnore]
		public float ZMax {
			get {
				return ValuesZ.Max ();
			}
		}

		/// <summary>
		/// Average likewise throws InvalidOperationException when there are no samples.
		/// </summary>
		[JsonIgnore]
		public float AverageMagnitude {
			get {
				return samples.Average(x => x.Magnitude);
			}
		}
		
		#endregion

		#region Gravity Filtered Values
		
		[JsonIgnore]
		public IEnumerable<float> GravityFilteredValuesX {
			get {
				return Samples.Select(x => x.GravityFilteredX);
			}
		}
		
		[JsonIgnore]
		public IEnumerable<float> GravityFilteredValuesY {
			get {
				return Samples.Select(x => x.GravityFilteredY);
			}
		}
		
		[JsonIgnore]
		public IEnumerable<float> GravityFilteredValuesZ {
			get {
				return Samples.Select(x => x.GravityFilteredZ);
			}
		}
		
		[JsonIgnore]
		public IEnumerable<Vector3> GravityFilteredValues {
			get {
				return Samples.Select(x => x.GravityFilteredValue);
			}
		}

		[JsonIgnore]
		public float GravityFilteredXMin {
			get {
				return GravityFilteredValuesX.Min ();
			}
		}
		
		[JsonIgnore]
		public float GravityFilteredYMin {
			get {
				return GravityFilteredValuesY.Min ();
			}
		}
		
		[JsonIgnore]
		public float GravityFilteredZMin {
			get {
				return GravityFilteredValuesZ.Min ();
			}
		}

		[JsonIgnore]
		public float GravityFilteredXMax {
			get {
				return GravityFilteredValuesX.Max ();
			}
		}
		
		[JsonIgnore]
		public float GravityFilteredYMax {
			get {
				return GravityFilteredValuesY.Max ();
			}
		}
		
		[JsonIgnore]
		public float GravityFilteredZMax {
			get {
				return GravityFilteredValuesZ.Max ();
			}
		}

		[JsonIgnore]
		public float GravityFilteredAverageMagnitude {
			get {
				return samples.Average(x => x.GravityFilteredMagnitude);
			}
		}
		
		[JsonIgnore]
		public System.DateTime TimeStampStart {
			get {
				return timeStampStart;
			}
		}
		
		[JsonIgnore]
		public System.DateTime TimeStampEnd {
			get {
				return timeStampEnd;
			}
		}
		
		/// <summary>
		/// For a swing that has not been finalized, the end is still the default DateTime value, so
		/// the result is negative.
		/// </summary>
		[JsonIgnore]
		public System.TimeSpan Duration {
			get {
				return TimeStampEnd - TimeStampStart;
			}
		}

		[JsonIgnore]
		public int SampleCount {
			get {
				return samples.Count;
			}
		}

		#endregion
						
		#region Methods
		
		/// <summary>
		/// Copies the last sampleCount samples into a new finalized swing whose end is now and
		/// whose start is now minus this swing's full duration. The new swing therefore keeps the
		/// original duration rather than one scaled to the kept samples: a 2 second swing cut to 10
		/// samples still reports a Duration of 2 seconds.
		/// </summary>
		public RawSwing GetLastSamples(int sampleCount){
			List<AccelerometerSample> lastSamples = samples.TakeLast(sampleCount).ToList();
			return new RawSwing(lastSamples, System.DateTime.Now - this.Duration, System.DateTime.Now, this.sampleRateMs, this.accelerometerSamplerVersion);
		}
		
		/// <summary>
		/// Throws if Finalize has already run or if the swing came from the JSON constructor.
		/// </summary>
		public void AddSample(AccelerometerSample sample) {
			if(isFinalized){
				throw new System.Exception("RawSing is already finalized, can't add more samples!");
			}
			this.samples.Add(sample);
		}
		
	
		/// <summary>
		/// Stamps the end time at the moment of the call and returns this swing so the call can be
		/// chained; calling it again moves the end time forward.
		/// </summary>
		public RawSwing Finalize() {
			isFinalized = true;
			timeStampEnd = System.DateTime.Now;
			
			return this;
		}
		
		#endregion
		
		
		#region override object ToString
		public override string ToString ()
		{
			return string.Format ("[RawSwing: samples=\n{0}]", samples.ToString("\n"));
		}
		
		#endregion
	}
}
