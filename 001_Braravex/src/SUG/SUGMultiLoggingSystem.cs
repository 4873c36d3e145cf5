/*
 * Registers Unity debug and Parse analytics loggers on construction, and flattens a recorded swing
 * into one named payload for them.
 */
using System.Collections.Generic;
using Braravex.Core;
using Braravex.Engine.Integrations;
using Newtonsoft.Json;

namespace Braravex.SUG
{
    public class SUGMultiLoggingSystem : MultiLoggingSystem
    {
        public SUGMultiLoggingSystem() : base()
        {
            this.AddLogger<UnityEngineDebugLogger>();
            this.AddLogger<ParseAnalyticsLogger>();
        }

        public void LogRecordedEvaluatedSwing(RecordedEvaluatedSwing swing)
        {
            // The whole swing goes in as one JSON string, and key fields are repeated as separate
            // top-level entries; the keys are distinct literals, so Add never meets a duplicate.
            Dictionary<string, object> payload = new Dictionary<string, object>();

            string json = JsonConvert.SerializeObject(swing);
            payload.Add("SwingJson", json);
            payload.Add("EvaluatorVersion", swing.EvaluatorVersion);
            payload.Add("Quality", swing.EvaluatedQuality);
            payload.Add("PerceivedAsGoodSwing", swing.PerceivedAsGoodSwing);
            payload.Add("SkillLevel", swing.SkillLevel);
            payload.Add("UserName", swing.UserName);

            LogPayload("RecordedEvaluatedSwing", payload);
        }
    }
}
