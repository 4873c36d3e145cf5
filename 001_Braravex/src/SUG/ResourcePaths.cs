/*
 * Builds nested resource folder paths as compile-time constants, where each level appends its own
 * folder name and a trailing slash to its parent's PATH.
 */
namespace Braravex.SUG
{
	public static class ResourcePaths
	{
		public static class Images
		{
			public const string PATH = "Images/";

			public static class Sprites
			{
				public const string PATH = Images.PATH + "Sprites/";

				public static class Ui
				{
					public const string PATH = Sprites.PATH + "UI/";

					public static class Clubs
					{
						/// <summary>
						/// For example, this resolves to "Images/Sprites/UI/GolfClubs/".
						/// </summary>
						public const string PATH = Ui.PATH + "GolfClubs/";
					}

					public static class Icons
					{
						public const string PATH = Ui.PATH + "Icons/";
					}

					public static class Swooshes
					{
						public const string PATH = Ui.PATH + "Swooshes/";
					}
				}
			}

			public static class Textures
			{
				public const string PATH = Images.PATH + "Textures/";

				public static class MapMarkerIcons {
					public const string PATH = Textures.PATH + "MapMarkers/";
				}
			}
		}
	}
}
