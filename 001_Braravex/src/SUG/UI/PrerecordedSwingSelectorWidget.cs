/*
 * Lists stored swings as buttons for picking a prerecorded swing. Each button shows the user name
 * together with the raw-power and quality scores from the evaluation system's evaluators. Clicking
 * a button hands that swing's raw data to SwingRecorderSystem.ProcessRawSwing and logs the choice.
 * All loading and evaluation happen once, in the constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Linq;
using Debug = UnityEngine.Debug;
using Braravex.Unity.Engine;
using Braravex.Extensions;

namespace Braravex.SUG.UI
{
  public class PrerecordedSwingSelectorWidget : UIWidget
  {
    private const string PREFAB_PATH = "Prefabs/UI/Widgets/PnlSwingShared/Debug/BtnRecordedSwing";

    public PrerecordedSwingSelectorWidget(RectTransform rootInstance) : base(rootInstance)
    {
      var btnPrefab = ResourceManager.Self.Get<GameObject>(PREFAB_PATH);
      var deserializer = Main.GetSystem<SwingRecorderSampleDeserializer>();
      var evaluationSystem = Main.GetSystem<SwingEvaluationSystem>();
      var qualityEvaluator = evaluationSystem.QualityEvaluator;
      var rawPowerEvaluator = evaluationSystem.RawPowerEvaluator;
      var allSwings = deserializer.LoadAllFromPersistentStorage(300);
      // Entries without raw data are dropped, because both evaluators and the click handler read
      // RawSwing.
      var validSwings = allSwings.Where(x => (x.RawSwing != null)).ToList();
      Transform pnlContent = Root.FindComponent<RectTransform>("Content");

      foreach (var swing in validSwings)
      {
        GameObject btnInstance = GameObject.Instantiate(btnPrefab);
        btnInstance.transform.SetParent(pnlContent, false);
        var btn = btnInstance.FindComponent<Button>();
        // The foreach variable is fresh on each pass, so every button's lambda keeps its own swing
        // rather than the last one.
        btn.onClick.AddListener(() => { HandleOnBtnUsePrerecordedSwingPressed(swing); });
        var txtData = btnInstance.FindComponent<Text>("TxtData");
        // The button text has three lines: user, raw power and quality, each a label followed by
        // its value.
        StringBuilder sb = new StringBuilder();
        sb.Append("UserID: ");
        sb.AppendLine(swing.UserName);
        sb.Append("RawPower: ");
        sb.AppendLine(rawPowerEvaluator.Evaluate(swing.RawSwing).ToString());
        sb.Append("Quality: ");
        sb.AppendLine(qualityEvaluator.Evaluate(swing.RawSwing).ToString());
        txtData.text = sb.ToString();
      }
    }

    public override void Show()
    {
      base.Show();
    }

    public override void Hide()
    {
      base.Hide();
    }

    private void HandleOnBtnUsePrerecordedSwingPressed(RecordedEvaluatedSwing swing)
    {
      var rawSwing = swing.RawSwing;
      var svc = Main.GetSystem<SwingRecorderSystem>();
      svc.ProcessRawSwing(rawSwing);

      // The log labels the swing's UserName as its tag.
      Debug.Log("HandleOnBtnUsePrerecordedSwingPressed: swingTag=" + swing.UserName);
    }
  }
}
