using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Linq;
using Debug = UnityEngine.Debug;
using Braravex.Unity.Engine;
using Braravex.Extensions;

namespace Braravex.SUG.UI
{
  /// <summary>
  /// Debug list of swings loaded from persistent storage; each button shows the user name, raw
  /// power and quality, and replays that swing when pressed.
  /// </summary>
  public class PrerecordedSwingSelectorWidget : UIWidget
  {
    private const string PREFAB_PATH = "Prefabs/UI/Widgets/PnlSwingShared/Debug/BtnRecordedSwing";

    public PrerecordedSwingSelectorWidget(RectTransform rootInstance) : base(rootInstance)
    {
      var LPrefab = ResourceManager.Self.Get<GameObject>(PREFAB_PATH);
      var LDeserializer = Main.GetSystem<SwingRecorderSampleDeserializer>();
      var LSvcEval = Main.GetSystem<SwingEvaluationSystem>();
      var LQEval = LSvcEval.QualityEvaluator;
      var LRPEval = LSvcEval.RawPowerEvaluator;
      // At most 300 recorded swings are requested from storage.
      var LAllSwings = LDeserializer.LoadAllFromPersistentStorage(300);
      // Entries without a RawSwing are dropped, since both evaluators and replaying need it.
      var LValidSwings = LAllSwings.Where(x => (x.RawSwing != null)).ToList();
      Transform LPnlContent = Root.FindComponent<RectTransform>("Content");

      foreach (var swing in LValidSwings)
      {
        GameObject LBtnInst = GameObject.Instantiate(LPrefab);
        LBtnInst.transform.SetParent(LPnlContent, false);
        var btn = LBtnInst.FindComponent<Button>();
        // The lambda captures the loop variable; in C# 5 and later foreach gives each iteration
        // its own copy, so every button replays its own swing.
        btn.onClick.AddListener(() => { HandleOnBtnUsePrerecordedSwingPressed(swing); });
        var txtData = LBtnInst.FindComponent<Text>("TxtData");
        StringBuilder LSb = new StringBuilder();
        LSb.Append("UserID: ");
        LSb.AppendLine(swing.UserName);
        LSb.Append("RawPower: ");
        LSb.AppendLine(LRPEval.Evaluate(swing.RawSwing).ToString());
        LSb.Append("Quality: ");
        LSb.AppendLine(LQEval.Evaluate(swing.RawSwing).ToString());
        txtData.text = LSb.ToString();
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
      // Feeds the stored raw swing through the recorder as if it had just been recorded live.
      svc.ProcessRawSwing(rawSwing);

      Debug.Log("HandleOnBtnUsePrerecordedSwingPressed: swingTag=" + swing.UserName);
    }
  }
}
