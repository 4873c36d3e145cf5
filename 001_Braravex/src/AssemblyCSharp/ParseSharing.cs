/*
 * Writes records to Parse. ParseScoreObject fills a userName and score pair. The two static
 * helpers each build a row holding the current player's id from the user management system and one
 * string. They start an asynchronous save and return the object at once, without waiting for the
 * save to finish.
 */
using Braravex.Constants;
using Parse;
using UnityEngine;
using Braravex;
using Braravex.SUG.Networking;
using Braravex.Extensions;
using LorriDex;
using UnityEngine.UI;

namespace AssemblyCSharp{
	public class ParseScoreObject  : ParseObject{
		public ParseScoreObject(string userName, int score){
			this["userName"] = userName;
			this["score"] = score;
		}
	}

	public static class ParseShareObject {
		public static ParseObject SaveShare(string shareLocation){

			long userId = Main.GetSystem<SUGUserManagementSystem>().PlayerID;

			ParseObject pSaveObject = new ParseObject("SocialSharing");
			pSaveObject["UserId"] = userId;
			pSaveObject["ShareLocation"] = shareLocation;
			var t = pSaveObject.SaveAsync();
		
			return pSaveObject;
		}
	}

	public static class ParseViewVisitObject {
		public static ParseObject ViewVisited(string viewName){

			long userId = Main.GetSystem<SUGUserManagementSystem>().PlayerID;

			ParseObject pSaveObject = new ParseObject("ViewVisits");
			pSaveObject["UserId"] = userId;
			pSaveObject["ViewName"] = viewName;
			var t = pSaveObject.SaveAsync();
			
		
			return pSaveObject;
		}
	}
}
