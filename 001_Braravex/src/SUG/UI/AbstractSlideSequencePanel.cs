/*
 * Base panel for a swipeable slide sequence. Init asks the subclass for the slide prefab and dot
 * sprite, lets InitSlides register content through AddSlide, then builds one slide instance and
 * one pagination toggle per entry and opens the first slide. Pages switch through the toggles,
 * which share the pagination panel's ToggleGroup, or through horizontal mouse drags handled in
 * UpdateView. TryActivatePage is the single place that changes the current index, plays the
 * scale-in tween and raises OnSlideChanged.
 */
using DG.Tweening;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG.UI {
	public abstract class AbstractSlideSequencePanel : UIPanel {

		GameObject slidePrefab;

		Sprite paginationDotSprite;

		Toggle[] pageToggles;
		RectTransform[] slideTransforms;		
		RectTransform root;

		Vector3 dragStartPosition;
		bool isDragging;

		/// <summary>
		/// Count of registered slides, kept equal to slideContents.Count by AddSlide; it sizes the
		/// arrays built in InitScreen.
		/// </summary>
		int numSlides;
		/// <summary>
		/// Drag threshold in viewport units: a drag across a quarter of the screen width switches
		/// the page.
		/// </summary>
		static float minDragDistance = 0.25f;

		protected abstract GameObject SetupSlidePrefab();
		protected abstract Sprite SetupPaginationDotSprite();

		protected abstract void InitSlides();

		readonly System.Collections.Generic.List<SlideContent> slideContents = new System.Collections.Generic.List<SlideContent>();
		/// <summary>
		/// A value of -1 means no page has been opened yet, so the first TryActivatePage(0) is not
		/// rejected as the current page.
		/// </summary>
		int currentSlideIndex = -1;

		internal struct SlideContent {
			
			public readonly LocalizationKey localizationKey;
			public readonly LocalizationKey extraLocalizationKey;
			public readonly Sprite iconSprite;
			public readonly Sprite backgroundSprite;

			public SlideContent(Sprite iconSprite, Sprite backgroundSprite, LocalizationKey locaKey, LocalizationKey extraLocalizationKey = null) {
				this.iconSprite = iconSprite;
				this.backgroundSprite = backgroundSprite;
				this.localizationKey = locaKey;

				this.extraLocalizationKey = extraLocalizationKey;
			}

			/// <summary>
			/// A slide has an extra section only when an extra key was given; CreateSlide shows
			/// PnlExtra only then.
			/// </summary>
			public bool HasExtraSection {
				get { return extraLocalizationKey != null; }
			}
		}

		public event System.Action OnSlideChanged;

		#region implemented abstract members of Panel

		public override void Init() {
			base.Init();
			slidePrefab = SetupSlidePrefab();
			paginationDotSprite = SetupPaginationDotSprite();

			InitSlides();
			InitScreen();
		}

		/// <summary>
		/// Only meaningful during InitSlides: slides added after InitScreen are not built.
		/// </summary>
		protected void AddSlide(Sprite iconSprite, LocalizationKey localizationKey, Sprite backgroundSprite = null, LocalizationKey extraLocalizationKey = null) {
			slideContents.Add(new SlideContent(iconSprite, backgroundSprite, localizationKey, extraLocalizationKey));
			numSlides++;
		}

		void InitScreen() {
			root = transform.FindComponent<RectTransform>("PnlSlideSequence");
			RectTransform pnlPagination = root.FindComponent<RectTransform>("PnlPagination");
			RectTransform pnlContent = root.FindComponent<RectTransform>("PnlContent");

			slideTransforms = new RectTransform[numSlides];
			pageToggles = new Toggle[numSlides];

			RectTransform lastSlideTransform = null;

			for (int i = 0; i < numSlides; i++) {
				SlideContent content =  slideContents[i];

				// Each slide is chained through lastSlideTransform, and the dot's listener
				// captures the slide it controls.
				slideTransforms[i] = lastSlideTransform = CreateSlide(pnlContent, content, lastSlideTransform);
				pageToggles[i] = CreatePaginationDot(pnlPagination, lastSlideTransform, i);
			}

			TryActivatePage(0);
		}

		public bool TryActivatePage(int index) {
			if(index == currentSlideIndex) { return false; }
			if(index < 0) { return false; }
			if(index >= numSlides) { return false; }

			Debug.Log("ActivatePage@AbstractSlideSequencePanel: " + index);
			// The index is stored before the toggle is switched on, so the re-entrant call from
			// the toggle's listener hits the same-index check and returns false.
			currentSlideIndex = index;

			RectTransform slideTransform = slideTransforms[currentSlideIndex];
			// Clears any drag offset and restarts the slide from zero scale, growing to full size
			// over one second.
			slideTransform.offsetMin = slideTransform.offsetMax = Vector2.zero;
			slideTransform.localScale = Vector2.zero;
			slideTransform.DOScale(Vector2.one, 1f);
			Toggle currentToggle = pageToggles[index];
			// Through the ToggleGroup this switches the previous toggle off, whose listener then
			// deactivates its slide, while this slide is activated.
			currentToggle.isOn = true;

			if (OnSlideChanged != null) {
				OnSlideChanged();
			}

			return true;
		}

		Toggle CreatePaginationDot(RectTransform pnlPagination, RectTransform slideTransform, int index) {
			GameObject goPagination = new GameObject("ImgDot" + pnlPagination.childCount, typeof(Toggle), typeof(Image));
			goPagination.transform.SetParent(pnlPagination, false);

			Image bg = goPagination.GetComponent<Image>();
			bg.color = Color.grey;


			GameObject goToggle = new GameObject("ImgToggle", typeof(Image));
			RectTransform imgToggle = goToggle.transform as RectTransform;
			imgToggle.SetParent(goPagination.transform, false);
			imgToggle.anchorMin = new Vector2(0, 0);
			imgToggle.anchorMax = new Vector2(1, 1);
			imgToggle.pivot = new Vector2(0.5f, 0.5f);
			imgToggle.offsetMin = Vector2.zero;
			imgToggle.offsetMax = Vector2.zero;
			Image fg = goToggle.GetComponent<Image>();

			bg.preserveAspect = fg.preserveAspect = true;
			fg.sprite = bg.sprite = paginationDotSprite;

			Toggle toggle = goPagination.GetComponent<Toggle>();
			toggle.isOn = false;
			// Turning a dot on shows its slide and activates its page; turning it off hides the
			// slide.
			toggle.onValueChanged.AddListener(delegate(bool isActive) {
				slideTransform.gameObject.SetActive(isActive);
				if (isActive) {
					TryActivatePage(index);
				}
			});

			ToggleGroup group = pnlPagination.GetComponent<ToggleGroup>();
			toggle.group = group;

			toggle.graphic = fg;
			toggle.targetGraphic = bg;

			return toggle;
		}

		RectTransform CreateSlide(RectTransform parent, SlideContent content, RectTransform lastSlideTransform) {
			GameObject goSlide = Object.Instantiate(slidePrefab);
			goSlide.transform.SetParent(parent, false);
			Image imgIcon = goSlide.FindComponent<Image>("ImgIcon");
			if (imgIcon != null) {
				imgIcon.sprite = content.iconSprite;
			}

			Image imgBg = goSlide.FindComponent<Image>("ImgBG");
			imgBg.sprite = content.backgroundSprite;

			Localize txtDescription = goSlide.FindComponent<Localize>("TxtDescription");
			if (txtDescription != null) {
				txtDescription.SetTerm(content.localizationKey.Key);
			}

			RectTransform pnlExtra = goSlide.FindComponent<RectTransform>("PnlExtra");
			pnlExtra.gameObject.SetActive(content.HasExtraSection);
			if (content.HasExtraSection) {
				Localize txtExtra = pnlExtra.FindComponent<Localize>("TxtExtra");
				txtExtra.SetTerm(content.extraLocalizationKey.Key);
			}

			// Slides start inactive; only the toggle of the active page turns one on.
			goSlide.SetActive(false);
			return goSlide.transform as RectTransform;
		}


		#endregion

		#region implemented abstract members of UIPanel
		public override void UpdateView()
		{
			RectTransform slideTransform = slideTransforms[currentSlideIndex];

			// move on mouse down
			Vector2 viewportPosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);

			if(Input.GetMouseButtonDown(0) && !isDragging) {
				dragStartPosition = viewportPosition;
				isDragging = true;
			}

			// animate
			if(Input.GetMouseButton(0) && isDragging) {
				// Dragging right (x growing) targets the previous slide and dragging left the next
				// one; drags past the first or last slide do nothing.
				int offset = viewportPosition.x > dragStartPosition.x ? -1 : 1;
				int newIndex = currentSlideIndex + offset;

				if(newIndex >= 0 && newIndex < numSlides) {
					float dragDistance = Vector2.Distance(new Vector2(viewportPosition.x, 0), new Vector2(dragStartPosition.x, 0));
					// The current slide follows the finger: e.g. a 0.1 drag to the right on an 800
					// px slide shifts it 80 px right.
					slideTransform.offsetMin = slideTransform.offsetMax = new Vector2(dragDistance * -offset * slideTransform.rect.width, 0);

					if(dragDistance >= minDragDistance) {
						// Ending the drag here means a further page change needs a new mouse
						// press.
						TryActivatePage(currentSlideIndex + offset);
						isDragging = false;
					}
				}
			} else {
				isDragging = false;
			}

			// deanimate
			if(!isDragging) {
				// Releasing early snaps the slide back to its resting position.
				slideTransform.offsetMin = slideTransform.offsetMax = Vector2.zero;
			}
		}
		#endregion

		public bool IsLastSlideActive {
			get { 
				return currentSlideIndex == numSlides - 1;
			}
		}

		public int CurrentSlideIndex {
			get { return currentSlideIndex; }
		}
	}
}
