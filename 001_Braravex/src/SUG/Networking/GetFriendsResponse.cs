/*
 * Data shape of a getFriends reply. The constructor stores the Response that R exposes read-only,
 * while data and debug_data are settable properties left null until assigned. data.Friends holds
 * FriendData entries, each with coordinates, an id, a name, a URL and the string fields F and L.
 * DebugData carries a response name and a debug flag.
 */
using Braravex.Extensions;
using Braravex.SUG.DR;
using System;
using System.Collections.Generic;

namespace Braravex.SUG.Networking
{
	public class GetFriendsResponse
	{
		private List<FriendData> friendsList;
		
		private Response r;
		
		public GetFriendsResponse(Response r, List<FriendData> friends)
		{
			this.r = r;
			this.friendsList = friends;
		}

	    public Data data
	    {
	        get;
	        set;
	    }

	    public DebugData debug_data
	    {
	        get;
	        set;
	    }
		
		public class Data 
		{
	        public Data() { }

	        public System.Collections.Generic.IList<FriendData> Friends
	        {
	            get;
	            set;
	        }

			public override string ToString ()
			{
				// Writes null instead of calling the ToString(",") extension when Friends is
				// unset.
				return string.Format ("[Data: friends={0}]", Friends == null ? "null" : Friends.ToString(","));
			}
	    }
	    
		public class FriendData
		{
		    public FriendData()
		    {
		        
		    }
		    
		    public double Lng
	        {   
	            get;
	            set;
	        }
		    public string F
	        {
	            get;
	            set;
	        }
	
	        public string L
	        {   
	            get;
	            set;
	        }   
	        
		    public string Name
	        {
	            get;
	            set;
	        }
	        public double Lat
	        {   
	            get;
	            set;
	        }     
	
	        public long Id
	        {   
	            get;
	            set;
	        }    

			public string Url
			{
				get;
				set;
			}

			public override string ToString ()
			{
				// Covers every FriendData property, in the order Lng, Lat, Name, F, L, Id, Url.
				return string.Format ("[FriendData: Lng={0}, Lat={1}, Name={2}, F={3}, L={4}, Id={5}, Url={6}", Lng, Lat, Name, F, L, Id, Url);
			}

		}

	    public class DebugData
	    {
	    
	        public DebugData()
	        {
	            
	        }
	        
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
			public override string ToString ()
			{
				return string.Format ("[DebugData: response_name={0}, is_debug={1}]", response_name, is_debug);
			}
		}
		
		/// <summary>
		/// Read-only; r can be set only through the constructor.
		/// </summary>
		public Response R
		{
			get { return r; }
		}



	}
}
