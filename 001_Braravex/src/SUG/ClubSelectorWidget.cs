/*
 * Shows a panel of club buttons that slides in and out, and rebuilds its buttons each time
 * ClubSelectorSystem reports a new club array. Clicking a club selects it in that system, raises
 * OnClubSelected and slides the widget away. isAnimating is true while a one-second slide runs,
 * and clicks during a slide are ignored. The constructor starts the hide slide and snaps the root
 * to y -250 at once, so the first Show starts from below.
 */
using System;
using Braravex.Extensions;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Braravex.Unity.Engine;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class ClubSelectorWidget : UIWidget
	{
		private RectTransform contentRoot;
		private bool isAnimating;

		public event Action<Club> OnClubSelected;

		public bool IsAnimating {
			get {
				return isAnimating;
			}
		}

		private List<GameObject> elements;

		public ClubSelectorWidget(RectTransform rootInstance) : base(rootInstance)
		{
			contentRoot = Root.FindComponent<RectTransform>("PnlSelectionArea");

			Main.GetSystem<ClubSelectorSystem>().OnClubsUpdated += HandleOnClubsUpdated;
			elements = new List<GameObject>();

			Hide();
			Root.anchoredPosition = new Vector2(Root.anchoredPosition.x, -250f);
		}

		/// <summary>
		/// Destroys every item from the previous update before instantiating one per club, so the
		/// area only ever holds the latest array. An empty array leaves the area empty.
		/// </summary>
		private void HandleOnClubsUpdated(Club[] clubs)
		{
			var clubPrefab = ResourceManager.Self.Get<GameObject>("Prefabs/UI/Widgets/PnlClubItem");

			foreach (var el in elements) {
				UnityEngine.Object.Destroy(el);
			}
			elements.Clear();

			foreach (var club in clubs) {
				var newClub = UnityEngine.Object.Instantiate(clubPrefab);
				newClub.transform.SetParent(contentRoot, false);

				var imgIcon = newClub.transform.FindComponent<Image>("ImgIcon");
				imgIcon.sprite = ResourceManager.Self.Get<Sprite>(club.SpritePathIcon);

				var txtName = newClub.transform.FindComponent<Text>();
				txtName.text = club.Name;

				var btnClickSlide = newClub.transform.FindComponent<Button>();
				// The foreach variable is fresh on each pass, so each button passes its own club
				// to the handler.
				btnClickSlide.onClick.AddListener(() => {
					HandleOnBtnClubClicked(club);
				});

				elements.Add(newClub);
			}
		}

		public override void Show()
		{
			base.Show();
			isAnimating = true;

			// A hide slide still running would otherwise hide the panel again when it ends.
			Root.DOKill();
			Root.DOLocalMoveY(0f, 1)
					.SetEase(Ease.OutBounce)
					.OnComplete(() => {
						isAnimating = false;
					});
		}

		public override void Hide()
		{
			// base.Hide runs only when the slide completes, so the widget stays visible while it
			// moves down to -250.
			isAnimating = true;
			Root.DOAnchorPosY(-250f, 1)
					.SetEase(Ease.OutBounce)
					.OnComplete(() => {
						base.Hide();
						isAnimating = false;
					});
		}

		private void HandleOnBtnClubClicked(Club club)
		{
			// Ignores the click while a Show or Hide slide is still running.
			if (isAnimating) {
				return;
			}

			Main.GetSystem<ClubSelectorSystem>().Select(club);
			if (OnClubSelected != null) OnClubSelected(club);

			Hide();
		}
	}
}
