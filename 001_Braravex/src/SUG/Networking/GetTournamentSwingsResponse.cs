/*
 * Data shape of a getTournamentSwings reply, where every property is settable and every class has
 * a parameterless constructor. data.swing_results holds Result entries, each giving a swing id,
 * its player id in pid and the GeoPoint coordinates. debug_data carries a response name and a
 * debug flag.
 */
using Braravex.Engine.Map;
using System;
using System.Collections.Generic;

namespace Braravex.SUG.Networking
{
	public class GetTournamentSwingsResponse {

		public GetTournamentSwingsResponse() {}
		
		public Response r
		{
			get;
			set;
		}

		public GetTournamentSwingsResponse.Data data
		{
			get;
			set;
		}

		public GetTournamentSwingsResponse.DebugData debug_data
		{
			get;
			set;
		}

		public class Result
		{
		
			public Result() {}
			
			public
			System.Int64 id
			{
				get;
				set;
			}
			
			public
			System.Int64 pid
			{
				get;
				set;
			}

			public
			IList<GeoPoint> coordinates
			{
				get;
				set;
			}
		}

		public class Data
		{
			public Data() {}

			public 
			IList<GetTournamentSwingsResponse.Result> swing_results
			{
				get;
				set;
			}
		}
		
		public class DebugData
		{

			public DebugData() {}

			public 
			System.String response_name
			{
				get;
				set;
			}

			public 
			System.Boolean is_debug
			{
				get;
				set;
			}
		}
	}
}
