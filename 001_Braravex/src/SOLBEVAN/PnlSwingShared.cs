/*
 * Holds the swing controls shared by the swing screens and passes the swing and back buttons'
 * events on to other code through its own events. The swing button can be pressed only while
 * SwingModeOffsetCalculationSystem reports a valid state: Show subscribes to its updates and
 * applies the current value, and Hide unsubscribes, so Show and Hide must stay paired to avoid
 * duplicate handlers. Holding the button locks rotation and shows the club fully opaque, and
 * releasing unlocks it and dims the club again. Show also mirrors the club art for the stored
 * handedness.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Engine.UI;
using Braravex.Engine.Input;
using Braravex.Unity.Engine;
using Braravex.Unity.Engine.Localization;
using Braravex.Extensions;
using Braravex.SOLBEVAN.UI;
using Braravex.SUG;
using Braravex.SUG.UI;

namespace Braravex.SOLBEVAN
{
	public class PnlSwingShared : UIPanel
	{
        private Button btnSwing;

        private CanvasGroup pnlClub;

        private SwingModeVisualizerWidget swingModeVisualizerWidget;

        private SwingDataLoggerWidget dataLoggerWidget;

        private SwingModeOffsetCalculationSystem swingModeOffsetCalculationSystem;

        /// <summary>
        /// Key under which this panel takes and releases the rotation lock; every call here uses
        /// the same key.
        /// </summary>
        private const string ROTATION_LOCK_IDENTIFIER = "PnlSwingShared";

        public event Action<Button> OnBtnSwingDown;

        public event Action<Button> OnBtnSwingUp;

        public event Action OnBtnBackPressed;

        public PnlSwingShared() : base() {
        }

		public override void Init()
		{
			base.Init();

            swingModeOffsetCalculationSystem = Main.GetSystem<SwingModeOffsetCalculationSystem>();

            RectTransform pnlSwingVisualizer = FindComponent<RectTransform>("PnlSwingVisualizer");
            swingModeVisualizerWidget = new SwingModeVisualizerWidget(pnlSwingVisualizer);

            pnlClub = FindComponent<CanvasGroup>("PnlClub");
            // A half-transparent club marks the idle state; the club is only fully opaque while
            // the swing button is held.
            pnlClub.alpha = 0.5f;

			btnSwing = FindComponent<Button>("BtnSwing");
			UGUIButtonEventDispatcher swingEventDispatcher = new UGUIButtonEventDispatcher(btnSwing);

            Button btnBack = FindComponent<Button>("BtnBack");
            btnBack.onClick.AddListener(HandleOnBtnBackPressed);

			swingEventDispatcher.OnDown += HandleOnBtnSwingDown;
			swingEventDispatcher.OnUp += HandleOnBtnSwingUp;

            // The data logger exists only in the editor, which is why UpdateView ticks it under
            // the same check, since elsewhere the field stays null.
            if (Application.isEditor) {
                RectTransform pnlDataLogger = FindComponent<RectTransform>("PnlDataLogger");
                dataLoggerWidget = new SwingDataLoggerWidget(pnlDataLogger);
            }

            RectTransform recordedSwings = FindComponent<RectTransform>("PnlRecordedSwings");
            if (Application.isEditor) {
                // The recorded swings panel is removed in the editor and on devices alike.
                GameObject.Destroy(recordedSwings.gameObject);
            } else {
                GameObject.Destroy(recordedSwings.gameObject);
            }
        }

        public override void Show()
        {
            base.Show();

            // Releases the lock on entry so a lock taken under this key before the panel was
            // hidden does not carry over.
            swingModeOffsetCalculationSystem.EnableLockRotation(ROTATION_LOCK_IDENTIFIER, false);
            swingModeOffsetCalculationSystem.OnValidationUpdated += HandleOnSwingModeValidationUpdated;
            // Applies the current validity at once instead of waiting for the next update event.
            HandleOnSwingModeValidationUpdated(swingModeOffsetCalculationSystem.IsValid);

            bool isLeftHanded = Main.GetSystem<SUGPersistentDataSystem>().GetData().PlayerSettings.isLeftHanded;
            RectTransform pnlSwingVisualizer = FindComponent<RectTransform> ("PnlSwingVisualizer");
            RectTransform pnlAlignment = pnlSwingVisualizer.FindComponent<RectTransform> ("PnlAlignment");
            // A pivot x of 1 anchors the alignment panel at its right edge for left-handed
            // players, and 0 anchors it at the left edge otherwise.
            pnlAlignment.pivot = new Vector2 (isLeftHanded ? 1 : 0, pnlAlignment.pivot.y);

            RectTransform imgClub = pnlAlignment.FindComponent<RectTransform> ("ImgClub");
            // An x scale of -1 mirrors the club image horizontally for right-handed players;
            // left-handed players see it unmirrored.
            imgClub.localScale = new Vector3 (isLeftHanded ? 1 : -1, imgClub.localScale.y, imgClub.localScale.z);

            Image imgClubIcon = imgClub.FindComponent<Image>("ImgClub");
            Club activeClub = Main.GetSystem<ClubSelectorSystem>().ActiveClub;
            imgClubIcon.sprite = ResourceManager.Self.Get<Sprite>(activeClub.SpritePathSwing);

            swingModeVisualizerWidget.Show();
        }

        public override void Hide()
        {
            base.Hide();
            // Releasing the lock here keeps rotation from staying locked when the panel hides
            // while the swing button is still held.
            swingModeOffsetCalculationSystem.EnableLockRotation(ROTATION_LOCK_IDENTIFIER, false);
            swingModeOffsetCalculationSystem.OnValidationUpdated -= HandleOnSwingModeValidationUpdated;
            swingModeVisualizerWidget.Hide();
        }

		public override void UpdateView()
		{
			base.UpdateView();

            if (Application.isEditor) {
                dataLoggerWidget.Tick();
            }
		}

		private void HandleOnBtnSwingUp(Button button)
		{
            swingModeOffsetCalculationSystem.EnableLockRotation(ROTATION_LOCK_IDENTIFIER, false);
            pnlClub.alpha = 0.5f;

			if (OnBtnSwingUp != null) {
				OnBtnSwingUp(button);
			}
		}

		private void HandleOnBtnSwingDown(Button button)
		{
            // Rotation stays locked under this panel's key from press until release or Hide.
            swingModeOffsetCalculationSystem.EnableLockRotation(ROTATION_LOCK_IDENTIFIER, true);
            pnlClub.alpha = 1;

			if (OnBtnSwingDown != null) {
				OnBtnSwingDown(button);
			}
		}

        private void HandleOnBtnBackPressed()
        {
            // Navigation happens before listeners are told, so subscribers react after the state
            // change has been requested.
            Main.GetSystem<GameStateSystem>().GoBack();

            if (OnBtnBackPressed != null) {
                OnBtnBackPressed();
            }
        }

        /// <summary>
        /// The result is that the swing button can only be pressed while the offset calculation
        /// reports a valid state.
        /// </summary>
        private void HandleOnSwingModeValidationUpdated(bool isValid) {
            btnSwing.interactable = isValid;
        }
	}
}
