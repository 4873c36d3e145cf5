/*
 * Runs the swing-recording flow by showing one of four sub-panels at a time: skill choice,
 * recording, evaluation and menu. The button handlers only forward input to
 * SwingRecorderControlSystem. The sub-panel changes happen when that system raises its events,
 * except Restart, which switches panels directly. Show hides all four and then opens the skill
 * choice if no skill level is stored, otherwise the recording panel. After a valid swing comes the
 * evaluation, then the menu or the skill choice.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Unity.Engine;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Braravex.SOLBEVAN.UI;
using Braravex.Extensions;
using Braravex.Engine.UI;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
	public class PnlSwingRecorder : UIPanel
	{
        private RectTransform pnlRecording;

        private RectTransform pnlEvaluation;

        private RectTransform pnlMenu;

        private RectTransform pnlSkill;

        /// <summary>
        /// Used only by Show to hide every sub-panel before choosing which one to open.
        /// </summary>
        private RectTransform[] panels;

        public PnlSwingRecorder () : base ()
		{
		}

		public override void Init()
		{
			base.Init();

            Main.GetSystem<SwingRecorderControlSystem>().OnRecordingComplete += HandleOnRecordingComplete;
            Main.GetSystem<SwingRecorderControlSystem>().OnUserEvaluationReceived += HandleOnUserEvaluationReceived;
            Main.GetSystem<SwingRecorderControlSystem>().OnUserSkillLevelReceived += HandleOnUserSkillLevelSet;

            this.pnlRecording = FindComponent<RectTransform>("PnlRecording");
            this.pnlEvaluation = FindComponent<RectTransform> ("PnlEvaluation");
            this.pnlMenu = FindComponent<RectTransform> ("PnlMenu");
            this.pnlSkill = FindComponent<RectTransform> ("PnlSkill");
            this.panels = new RectTransform[] { pnlRecording, pnlEvaluation, pnlMenu, pnlSkill };

            // Recording uses press and release rather than click, so a swing is recorded for as
            // long as the button is held.
            Button btnRecordSwing = pnlRecording.FindComponent<Button> ("BtnRecordSwing");
            UGUIButtonEventDispatcher eventDispatcher = btnRecordSwing.AddDispatcher();
            eventDispatcher.OnDown += HandleOnBtnRecordSwingDown;
            eventDispatcher.OnUp += HandleOnBtnRecordSwingUp;

            Button btnRateGood = pnlEvaluation.FindComponent<Button>("BtnRateGood");
            btnRateGood.onClick.AddListener(HandleOnBtnRateGood);

            Button btnRateBad = pnlEvaluation.FindComponent<Button>("BtnRateBad");
            btnRateBad.onClick.AddListener(HandleOnBtnRateBad);

            Button btnRestart = pnlMenu.FindComponent<Button>("BtnRestart");
            btnRestart.onClick.AddListener (HandleOnBtnRestart);

            Button btnQuit = pnlMenu.FindComponent<Button>("BtnQuit");
            btnQuit.onClick.AddListener(HandleOnBtnQuit);

            // Expects buttons named BtnSkill_0 to BtnSkill_2; the number in the name is the skill
            // level passed on.
            int numSkillLevels = 3;
            for (int i = 0, len = numSkillLevels; i < len; ++i) {
                // A per-iteration copy is required because the lambda would otherwise capture the
                // shared loop variable i and every button would pass 3.
                int index = i;
                Button btnSkill = pnlSkill.FindComponent<Button>("BtnSkill_" + index);
                btnSkill.onClick.AddListener(() => HandleOnBtnSkill(index));
            }
		}

		public override void Show()
		{
            base.Show();

            foreach (RectTransform panel in this.panels) {
                panel.Hide();
            }

            SwingRecorderStorageSystem storageSystem = Main.GetSystem<SwingRecorderStorageSystem>();
            if (storageSystem.IsSkillLevelSet) {
                pnlRecording.Show();
            } else {
                pnlSkill.Show();
            }
		}

		public override void Hide()
		{
            base.Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}

        private void HandleOnBtnRecordSwingDown(Button button) {
            Main.GetSystem<SwingRecorderControlSystem>().StartRecording();
        }

        private void HandleOnBtnRecordSwingUp(Button button) {
            Main.GetSystem<SwingRecorderControlSystem>().EndRecording();
        }

        private void HandleOnBtnRateGood() {
            Main.GetSystem<SwingRecorderControlSystem>().ReceiveUserEvaluation(true);
        }

        private void HandleOnBtnRateBad() {
            Main.GetSystem<SwingRecorderControlSystem>().ReceiveUserEvaluation(false);
        }

        private void HandleOnBtnRestart() {
            pnlRecording.Show();
            pnlMenu.Hide();
        }

        private void HandleOnBtnQuit() {
            Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
        }

        private void HandleOnBtnSkill(int skillLevel) {
            Main.GetSystem<SwingRecorderControlSystem>().ReceiveUserSkillLevel(skillLevel);
        }

        /// <summary>
        /// For an invalid swing the recording panel simply stays visible, so the user can hold the
        /// button again.
        /// </summary>
        private void HandleOnRecordingComplete(bool isValidSwing) {
            if (isValidSwing) {
                pnlRecording.Hide();
                pnlEvaluation.Show();
            }
        }

        /// <summary>
        /// Once a rating is received, the user goes to the skill choice if no skill level is stored
        /// yet, otherwise to the menu.
        /// </summary>
        private void HandleOnUserEvaluationReceived() {
            pnlEvaluation.Hide();

            SwingRecorderStorageSystem storageSystem = Main.GetSystem<SwingRecorderStorageSystem>();
            if (storageSystem.IsSkillLevelSet) {
                pnlMenu.Show();
            } else {
                pnlSkill.Show();
            }
        }

        /// <summary>
        /// After the skill level is received, the flow continues with a fresh recording.
        /// </summary>
        private void HandleOnUserSkillLevelSet() {
            pnlSkill.Hide();
            pnlRecording.Show();
        }
	}
}
