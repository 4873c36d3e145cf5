/*
 * Holds one recorded swing together with the quality score an evaluator gave it, the evaluator's
 * version, the user's own yes/no judgment, a skill level and free-form metadata, so the whole set
 * can be written to and read back from JSON. Only the private fields carry [JsonProperty], and
 * every public property is [JsonIgnore], so the JSON holds one entry per field and the properties
 * are read-only views over them. When reading, the [JsonConstructor] fills all seven fields in one
 * step from parameters whose names match the field names.
 */
using Braravex.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Braravex.SUG
{
    /// <summary>
    /// A <see cref="RawSwing"/> that was evaluated by a <see cref="SwingEvaluator"/> and rated by 
    /// a user.
    /// </summary>
    public class RecordedEvaluatedSwing
    {
		[JsonProperty]
        private readonly string userName;

		[JsonProperty]
        private readonly float evaluatedQuality;
		[JsonProperty]
        private readonly string evaluatorVersion;

		[JsonProperty]
        private readonly bool perceivedAsGoodSwing;

		[JsonProperty]
        private readonly int skillLevel;

		[JsonProperty]
        private readonly RawSwing rawSwing;

		/// <summary>
		/// readonly fixes only the reference: the dictionary passed to the constructor is stored
		/// and handed out as is, so callers can still add or remove entries.
		/// </summary>
		[JsonProperty]
        private readonly Dictionary<string, object> metaData;

        [JsonConstructor]
        public RecordedEvaluatedSwing(string userName, string evaluatorVersion, float evaluatedQuality, bool perceivedAsGoodSwing, int skillLevel, RawSwing rawSwing, Dictionary<string, object> metaData)
        {
            this.userName = userName;

            this.evaluatorVersion = evaluatorVersion;
            this.evaluatedQuality = evaluatedQuality;

            this.perceivedAsGoodSwing = perceivedAsGoodSwing;

            this.skillLevel = skillLevel;
            this.rawSwing = rawSwing;

            this.metaData = metaData;
        }

        [JsonIgnore]
        public string UserName
        {
            get
            {
                return userName;
            }
        }

        [JsonIgnore]
        public float EvaluatedQuality
        {
            get
            {
                return evaluatedQuality;
            }
        }

        [JsonIgnore]
        public string EvaluatorVersion
        {
            get
            {
                return evaluatorVersion;
            }
        }

        [JsonIgnore]
        public bool PerceivedAsGoodSwing
        {
            get
            {
                return perceivedAsGoodSwing;
            }
        }

        [JsonIgnore]
        public int SkillLevel
        {
            get
            {
                return skillLevel;
            }
        }

        [JsonIgnore]
        public RawSwing RawSwing
        {
            get
            {
                return rawSwing;
            }
        }

        [JsonIgnore]
        public Dictionary<string, object> MetaData
        {
            get
            {
                return metaData;
            }
        }

        public override string ToString()
        {
            // Metadata is rendered through the Braravex.Extensions ToString overload with ": " and
            // a newline as the separators, so each entry appears on its own line inside the
            // bracketed text.
            return string.Format("[RecordedEvaluatedSwing: UserName={0}, EvaluatedQuality={1}, EvaluatorVersion={2}, PerceivedAsGoodSwing={3}, SkillLevel={4}, RawSwing={5}, MetaData={6}]", UserName, EvaluatedQuality, EvaluatorVersion, PerceivedAsGoodSwing, skillLevel, RawSwing, metaData.ToString(": ", "\n"));
        }
    }
}
