/*
 * Immutable player position read from JSON through the JsonConstructor, which binds id, lng and
 * lat by parameter name and exposes them as ID, Lng and Lat.
 */
namespace Braravex.SUG.Networking
{
    public class PlayerData
    {
		private long id;
		private double lng;
		private double lat;
		
		[Newtonsoft.Json.JsonConstructor]
		public PlayerData(long id, double lng, double lat)
        {
			this.id = id;
			this.lng = lng;
			this.lat = lat;
        }

		public long ID {
			get {
				return this.id;
			}
		}
		
		public double Lng {
			get {
				return this.lng;
			}
		}
		
		public double Lat {
			get {
				return this.lat;
			}
		}
    }
}
