/*
 * Gathers recorded evaluated swings from two stores: numbered individual JSON files and one
 * collection file. It returns them ranked by power, then by quality. Only entries from the
 * collection file are checked against the recorder's validator. Swings from both stores are scored
 * with the evaluators that SwingEvaluationSystem currently holds.
 */
using Braravex.Engine.Input;
using Braravex.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Braravex.SUG
{
    public class SwingRecorderSampleDeserializer : ISystem
    {
        private readonly SaveFileInfo individualFileInfo;
        private readonly SaveFileInfo collectionFileInfo;

        public SwingRecorderSampleDeserializer()
        {
            individualFileInfo = new SaveFileInfo("RecordedEvaluatedSwing", ".txt", string.Empty, false, true);
            collectionFileInfo = new SaveFileInfo("RecordedEvaluatedSwingParseCollection", ".txt", string.Empty, false, true);
        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }

        public List<RecordedEvaluatedSwing> LoadAllFromPersistentStorage(int maxResults = 300)
        {
            IOSystem ioSystem = Main.GetSystem<IOSystem>();

            var results = new List<RecordedEvaluatedSwing>();

            int index = 0;
            // Reads index 0, 1, 2 and so on, and stops at the first index that yields null, so
            // files after a gap are not loaded.
            while (true)
            {
                SaveFileInfo fileInfo = individualFileInfo.AppendIndex(index);
                RecordedEvaluatedSwing result = ioSystem.LoadJSON<RecordedEvaluatedSwing>(fileInfo);

                if (result == null)
                    break;

                results.Add(result);
                index++;
            }

            string collectionFileContents = ioSystem.LoadText(collectionFileInfo);
            // The collection file must hold a JSON object with a results array, and every entry in
            // it must carry SwingJson.
            JObject o = JObject.Parse(collectionFileContents);
            var resultsArray = (JArray)o["results"];
            var swingValidator = Main.GetSystem<SwingRecorderSystem>().Validator;

            var listAdditional =
                resultsArray
                    .Select(jtoken => jtoken["SwingJson"])
                    .Select(jtoken => jtoken.ToString())
                    .Select(jsonString => JsonConvert.DeserializeObject<RecordedEvaluatedSwing>(jsonString))
                    .Where(swing => swingValidator.Validate(swing.RawSwing))
                    .ToList();

            results.AddRange(listAdditional);

            var rawPowerEvaluator = Main.GetSystem<SwingEvaluationSystem>().RawPowerEvaluator;
            var qualityEvaluator = Main.GetSystem<SwingEvaluationSystem>().QualityEvaluator;

            // LINQ computes each sort key once per element, so each evaluator runs once per swing.
            // Ties on power are broken by quality.
            var orderedResults = results
                .OrderByDescending(result => rawPowerEvaluator.Evaluate(result.RawSwing))
                .ThenByDescending(result => qualityEvaluator.Evaluate(result.RawSwing))
                .ToList();

            // Sorting comes first, so the cap keeps the highest-ranked swings, at most 300 by
            // default.
            return orderedResults.Take(maxResults).ToList();
        }
    }
}
