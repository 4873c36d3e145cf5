/*
 * Data shape of a consumeItem reply: the Response in r, plus an item's id and its ItemType t
 * inside data.
 */
using Braravex.Engine.Networking;
using Braravex.SUG.DR;
using Braravex.SUG.TM;

namespace Braravex.SUG.Networking
{
	public class ConsumeItemResponse
	{

	    public Response r
	    {
	        get;
	        set;
	    }

		public ItemData data {
			get;
			set;
		}
		
		public class ItemData {
			public long id { get; set; }
			public ItemType t { get; set; }
		}
	}
}
