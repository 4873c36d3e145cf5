/*
 * Builds a sendSwing POST whose URL-encoded form carries tid, bearing, the club's ServerId and a
 * json field of accelerometer samples. The form is made in the static CreateForm because it has to
 * exist before the base constructor runs. DoAppendPID and DoAppendPSK return true.
 */
using System.Collections.Generic;
using System.Globalization;

using BestHTTP;
using BestHTTP.Forms;

using Braravex.Engine.Map;
using Braravex.Engine.Networking;

using Braravex.SUG.DR;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Braravex.SUG.Networking {
	public class SendSwing : PostRequest<SendSwingResponse>
	{
		
		public SendSwing(int tournamentId, float bearing, Club club, RawSwing rawSwing) : base("sendSwing", CreateForm(tournamentId, bearing, club, rawSwing))
		{
		}

		/// <summary>
		/// The bearing is written in the invariant culture and the club is sent by its ServerId.
		/// </summary>
		private static HTTPFormBase CreateForm(int tournamentId, float bearing, Club club, RawSwing rawSwing)
		{
			HTTPFormBase formPost = new HTTPUrlEncodedForm();
			formPost.AddField("tid", tournamentId.ToString());
			formPost.AddField("bearing", bearing.ToString(CultureInfo.InvariantCulture));
			// club and rawSwing must be non-null, because both are dereferenced before any request
			// object exists.
			formPost.AddField("club", club.ServerId.ToString());
			
			// Only what GetLastSamples(150) returns is sent, not the whole RawSwing.
			IList<Braravex.Engine.Input.AccelerometerSample> lastSamples = rawSwing.GetLastSamples(150).Samples;
			string json = JsonConvert.SerializeObject(lastSamples, new JsonConverter[] {new EpochDateTimeConverter()});
			formPost.AddField("json", json);

			return formPost;
		}

		public override bool DoAppendPID {
			get {
				return true;
			}
		}

		public override bool DoAppendPSK {
			get {
				return true;
			}
		}
	}
}
