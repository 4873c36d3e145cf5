/*
 * Paged tutorial panel. At Init it collects the slides by looking for children named PnlSlide0,
 * PnlSlide1 and so on under PnlLetterBox, stopping at the first missing index, so slide numbering
 * must run from 0 without gaps. Show resets to the first slide, and Next either advances or, on
 * the last slide, finishes the tutorial. Finishing marks a completion flag in persistent data,
 * saves and fires the proceed trigger. If tournament data was assigned and the tutorial was
 * entered from the tournament info state, it also starts that tournament. The game state it was
 * entered from decides which completion flag is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using System;
using System.Collections.Generic;
using Braravex.SUG.Persistency;
using Braravex.SUG.TM;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{

    public class PnlDR_Tutorial : UIPanel
    {
        /// <summary>
        /// Slide object names are this prefix followed by the zero-based index, for example
        /// PnlSlide0.
        /// </summary>
        private const string PNL_SLIDE_NAME_PREFIX = "PnlSlide";

        private TournamentData tmData;
        private Button btnNext;
        private Button btnPrevious;
        private int currentIndex;
        private SUGPersistentDataSystem persistentDataSystem;
        private PersistentData persistentData;
        private List<RectTransform> slides;

        /// <summary>
        /// Read only when Next is pressed on the last slide; the tournament is started only if this
        /// is non-null.
        /// </summary>
        public TournamentData TMData
        {
            get { return tmData; }
            set { tmData = value; }
        }

        public override void Init()
        {
            base.Init();

            btnNext = this.FindComponent<Button>("BtnNext");
            btnNext.onClick.AddListener(HandleOnNext);

            btnPrevious = this.FindComponent<Button>("BtnPrevious");
            btnPrevious.onClick.AddListener(HandleOnPrevious);

            slides = new List<RectTransform>();
            var pnlLetterBox = this.FindComponent<RectTransform>("PnlLetterBox");

            // The loop has no condition and ends at the first missing name; for example, with
            // PnlSlide0 to PnlSlide2 present and PnlSlide3 absent, three slides are collected.
            for (int i = 0; ; i++)
            {
                string name = PNL_SLIDE_NAME_PREFIX + i;
                RectTransform slide = null;

                if (pnlLetterBox.TryFindComponent<RectTransform>(out slide, name))
                {
                    slides.Add(slide);
                }
                else
                {
                    break;
                }
            }

            Debug.Log("Initialized PnlDR_Tutorial with SlidePanelCount=" + slides.Count);
        }

        public override void Show()
        {
            base.Show();

            SetSlideIndex(0);
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }

        private void HandleOnNext()
        {
            if (IsLastSlide(currentIndex))
            {
                SUGPersistentDataSystem system = Main.GetSystem<SUGPersistentDataSystem>();
                PersistentData data = system.GetData();

                GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
                // Captured before ON_PROCEED is fired and reused after it for the tournament
                // check.
                GameState returnState = gameStateSystem.LastState;
                if (returnState == SUGGameStates.S_3_2_TM_TOURNAMENT_INFO)
                {
                    data.hasCompletedTournamentTutorial = true;
                }
                else
                {
                    data.hasCompletedDrivingRangeTutorial = true;
                }

                // Saved before the state transition, so the completion flag is persisted before
                // the tutorial is left.
                system.Save();

                gameStateSystem.Fire(SUGGameStateTriggers.ON_PROCEED);

                // Runs after the proceed trigger has been fired, and only when tournament data was
                // assigned and the tutorial came from the tournament info state.
                if (tmData != null)
                {
                    if (returnState == SUGGameStates.S_3_2_TM_TOURNAMENT_INFO)
                    {
                        Main.GetSystem<TournamentModeControlSystem>().StartTournament(tmData);
                    }
                }
            }
            else
            {
                SetSlideIndex(currentIndex + 1);
            }

        }


        private void HandleOnPrevious()
        {
            // No lower bound here; staying at zero relies on the Previous button being hidden on
            // the first slide.
            SetSlideIndex(currentIndex - 1);
        }

        private void SetSlideIndex(int index)
        {
            currentIndex = index;

            // Only the Previous button is hidden at the first slide; Next stays visible because on
            // the last slide it finishes the tutorial.
            btnPrevious.gameObject.SetActive(!IsFirstSlide(currentIndex));

            for (int i = 0; i < slides.Count; i++)
            {
                // Exactly the slide at the given index is active; an index outside the list leaves
                // every slide inactive.
                slides[i].gameObject.SetActive(i == index);
            }
        }

        private bool IsLastSlide(int index)
        {
            // With no slides maxIndex is -1, so index 0 never counts as last and Next keeps
            // advancing without finishing.
            int maxIndex = slides.Count - 1;
            return index == maxIndex;
        }

        private bool IsFirstSlide(int index)
        {
            int minIndex = 0;
            return index == minIndex;
        }

    }
}
