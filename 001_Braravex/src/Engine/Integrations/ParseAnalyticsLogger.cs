/*
 * Implements IPayloadLogger by copying each key and value of the payload into a new Parse object
 * named objectName, starting its save without waiting, and logging the payload.
 */
using System.Collections.Generic;
using Braravex.Core;
using Parse;
using UnityEngine;
using Braravex.Extensions;


namespace Braravex.Engine.Integrations{
    public class ParseAnalyticsLogger : IPayloadLogger {
        public ParseAnalyticsLogger(){}    
    
        public void Log(string objectName, Dictionary<string, object> data){
            // Create a new analytics entry
            var analyticsEntry = new ParseObject(objectName);

            // Each key becomes one field of the entry.
            foreach(KeyValuePair<string, object> kvp in data){
                analyticsEntry[kvp.Key] = kvp.Value;
            }

            // Save
            analyticsEntry.SaveAsync();

            Debug.Log( "Saving Payload to Parse: " + objectName + ": \n" + data.ToString(", ","\n") );
        }
    }
}
