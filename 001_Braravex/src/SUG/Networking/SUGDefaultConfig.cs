/*
 * Creates a Config already filled with built-in values: the constructor populates the new instance
 * from an embedded JSON document through ConfigPatcher and then logs the result. The JSON key "ct"
 * matches the ct property by exact name, so its setter runs and delta is computed against the
 * local clock at construction.
 */
using UnityEngine;

namespace Braravex.SUG.Networking
{
    public class SUGDefaultConfig : Config
	{
		public SUGDefaultConfig ()
        {
			// Verbatim string with doubled quotes; its keys match Config's property names, and the
			// club stringIds match the entries in usedClubs.
			string configJson =@"
					{
					  ""amac"": 54334,
					  ""ijc"": 20913,
					  ""iasc"": 5096490,
					  ""aec"": 59034504,
					  ""arc"": 3245435,
					  ""amc"": 439053049,
					  ""debug"": true,
					  ""iacc"": 4395,
					  ""ct"": 1468184322258,
					  ""clubs"": [
					    {
					      ""id"": 0,
					      ""stringId"": ""PUTTER"",
					      ""minDistanceMeters"": 1,
					      ""optimalDistanceMeters"": 20,
					      ""maxDistanceMeters"": 25,
					      ""optimalPower"": 0.3,
					      ""maxPower"": 0.5,
					      ""minDeviation"": 0,
					      ""maxDeviation"": 20
					    },
					        {
					      ""id"": 1,
					      ""stringId"": ""WEDGE"",
					      ""minDistanceMeters"": 20,
					      ""optimalDistanceMeters"": 80,
					      ""maxDistanceMeters"": 100,
					      ""optimalPower"": 0.7,
					      ""maxPower"": 1,
					      ""minDeviation"": 2,
					      ""maxDeviation"": 30
					    },
					        {
					      ""id"": 2,
					      ""stringId"": ""IRON"",
					      ""minDistanceMeters"": 30,
					      ""optimalDistanceMeters"": 160,
					      ""maxDistanceMeters"": 200,
					      ""optimalPower"": 0.85,
					      ""maxPower"": 1.2,
					      ""minDeviation"": 5,
					      ""maxDeviation"": 50
					    },
					        {
					      ""id"": 3,
					      ""stringId"": ""DRIVER"",
					      ""minDistanceMeters"": 50,
					      ""optimalDistanceMeters"": 220,
					      ""maxDistanceMeters"": 300,
					      ""optimalPower"": 1,
					      ""maxPower"": 1.5,
					      ""minDeviation"": 8,
					      ""maxDeviation"": 80
					    }
					  ],
					  ""drivingRangeConfig"": {
					    ""baseTargetRadiusMeters"": 25,
					    ""requiredBallCountPerHole"": 3,
					    ""minRadiusModifier"": 0.3,
					    ""maxRadiusModifier"": 2,
					    ""maxTargetSpread"": 360,
					    ""usedClubs"": [
					      ""PUTTER"",
					      ""WEDGE"",
					      ""IRON"",
					      ""DRIVER""
					    ]
					  }
					}		
					";

            // With ObjectCreationHandling.Replace, clubs and drivingRangeConfig are built new from
            // the JSON. Because ct is fixed, CurrentServerTime afterwards reads as that instant
            // plus the time elapsed since construction.
            ConfigPatcher.Patch(this, configJson);

            Debug.Log(".ctor@SUGDefaultConfig: config=" + ToString ());
		}
	}
}
