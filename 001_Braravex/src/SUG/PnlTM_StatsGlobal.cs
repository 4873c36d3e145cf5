/*
 * Global tournament leaderboard for one city, paged and optionally filtered to friends. Data
 * arrives through a chain of requests: SetTournamentId can fetch tournament info first, then
 * Prepare sets the header from the city id and requests the player's own stats. That callback
 * opens page 0, which requests that leaderboard page and finally rebuilds the table widgets. Pages
 * are zero-based internally, and the total page count comes from each leaderboard response. The
 * loading overlay is shown before each request and hidden in its success or error callback.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using Braravex.SUG.UI;
using Braravex.Unity.Engine.Localization;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SOLBEVAN;

namespace Braravex.SUG
{
    public class PnlTM_StatsGlobal : UIPanel
    {
        RectTransform pnlStatisticsContent;
        
        /// <summary>
        /// Set from the player's own stats response when it succeeds, and otherwise left at its
        /// previous value.
        /// </summary>
        LeaderboardEntryData currentPlayerData = null;

        Image cityImage;
        Text txtHeader;

        Button btnNextPage;
        Button btnPreviousPage;
        Toggle tglSelectFriends;
        Text txtPages;

        RectTransform pnlToggleFriends;

        Button btnProceed;

        int cityId;
        int tournamentId;
        int currentPage;
        /// <summary>
        /// Starts at 1 so pagination can be drawn before any leaderboard response, and is replaced
        /// by the PageCount of each successful response.
        /// </summary>
        int numPages = 1;

        List<StatsGlobalTableEntryWidget> widgets = new List<StatsGlobalTableEntryWidget>();

        /// <summary>
        /// True while the tournament info requested by SetTournamentId is in flight. Show then
        /// skips Prepare, because OnTournamentDataReceived calls it once the city id is known.
        /// </summary>
        bool isTournamentDataRequested = false;



        // [Initialization Groups]
        public override void Init()
        {
            base.Init();


            pnlStatisticsContent = FindComponent<RectTransform>("PnlStatsContent");


            btnProceed = FindComponent<Button>("BtnProceed");
            btnProceed.onClick.AddListener(OnBackTriggered);
            cityImage = FindComponent<Image>("ImgCity");
            txtHeader = FindComponent<Text>("TxtHeader");
            btnNextPage = FindComponent<Button>("BtnNextPage");
            btnPreviousPage = FindComponent<Button>("BtnPreviousPage");
            pnlToggleFriends = FindComponent<RectTransform>("PnlToggleFriends");
            tglSelectFriends = FindComponent<Toggle>("TglSelectFriends");
            // Switching between friends and everyone restarts at the first page, which also
            // re-requests with the matching leaderboard call.
            tglSelectFriends.onValueChanged.AddListener((bool ignore) => { SetNewPage(0); });
            btnNextPage.onClick.AddListener( () => { SetNewPage(currentPage + 1); });
            btnPreviousPage.onClick.AddListener( () => { SetNewPage(currentPage - 1); });
            txtPages = FindComponent<Text>("TxtPages");
        }

        void OnBackTriggered()
        {
            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();

            // When the screen was reached from the tournament map, the button returns there; from
            // anywhere else it proceeds to the next state, matching the Back or Start menu label
            // set in Prepare.
            if (gameStateSystem.LastState == SUGGameStates.S_4_0_TM_MAP)
            {
                gameStateSystem.GoBack();

                return;
            }

            gameStateSystem.Fire(SUGGameStateTriggers.ON_PROCEED);

        }

        // [UI EVENT HANDLING]
        void SetNewPage(int newPage)
        {
            // Ignores pages below 0 or above numPages. An accepted page always triggers a new
            // request and refreshes the page label and buttons before the data arrives.
            if(newPage >= 0 && newPage <= numPages)
            {
                currentPage = newPage;
                RequestLeaderboard();
                UpdatePagination();
            }
        }

        void Populate(LeaderboardData data)
        {
            // Old rows are destroyed before the list is cleared, and each new row gets its
            // position index and the hole count from the response.
            foreach (var go in widgets)
            {
                go.Destroy();
            }

            List<LeaderboardEntryData> leaderboardEntries = new List<LeaderboardEntryData>(data.Entries);
            widgets.Clear();

            for (int i = 0; i < leaderboardEntries.Count; ++i)
            {
                LeaderboardEntryData eData = leaderboardEntries[i];

                StatsGlobalTableEntryWidget widget = new StatsGlobalTableEntryWidget(eData, i, data.HoleCount);
                widget.SetParent(pnlStatisticsContent, false);
                widgets.Add(widget);
            }
        }

        public void SetTournamentId(int id)
        {
            tournamentId = id;

            SUGDataProvider dataProvider = Main.GetSystem<SUGDataProvider>();
            // The city id needed by Prepare comes back asynchronously in OnTournamentDataReceived.
            dataProvider.Request<TournamentData>(new GetTournamentInfo(tournamentId), OnTournamentDataReceived, OnTournamentDataError);

            isTournamentDataRequested = true;

            Main.GetSystem<LoadingOverlayDisplaySystem>().Show();
        }

        private void OnTournamentDataError(System.Exception obj)
        {
            // Clearing the flag lets the next Show call Prepare with whatever ids are currently
            // stored.
            isTournamentDataRequested = false;

            Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
        }

        private void OnTournamentDataReceived(TournamentData data)
        {
            isTournamentDataRequested = false;

            cityId = data.CityId;

            Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();

            Prepare();

        }


        // [External Input Handling]
        public override void Show()
        {
            base.Show();
            if (Main.GetSystem<FriendManagerSystem>().HasFriends)
            {
                pnlToggleFriends.gameObject.SetActive(true);
            }
            else
            {
                pnlToggleFriends.gameObject.SetActive(false);
            }

            if(!isTournamentDataRequested)
            {
                Prepare();
            }
        }

        void Prepare()
        {
            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
            // Coming from the tournament map, the ids are taken from the running tournament,
            // overriding any set by SetTournamentId.
            if (gameStateSystem.LastState == SUGGameStates.S_4_0_TM_MAP)
            {
                btnProceed.GetComponentInChildren<Text>().text = SOLBEVANLoc._BTN_BACK.GetTranslation();
                

                TournamentData currentTournament = Main.GetSystem<TournamentModeControlSystem>().CurrentTournament;

                this.cityId = currentTournament.CityId;
                tournamentId = currentTournament.TournamentId;
            }
            else
            {
                btnProceed.GetComponentInChildren<Text>().text = SOLBEVANLoc._BTN_STARTMENU.GetTranslation();
            }

            // Hack: index 0 empty.
            int cityId = this.cityId + 1;

            // Update city image.
            Sprite citySprite = Resources.Load<Sprite>(string.Format("Images/Sprites/Cities/IMG_HEADER_CITY{0}", cityId));
            // With a stored city id of 2, the sprite path ends in IMG_HEADER_CITY3, and the name
            // key below likewise uses 3_0_CITY3.
            cityImage.sprite = citySprite;

            string cityName = new LocalizationKey(string.Format("GENERATED_Exportable/3_0_CITY{0}", cityId)).GetTranslation();
            string headerText = new LocalizationKey(string.Format("GENERATED_Exportable/4_6_TITLE")).GetTranslation();
            // The localized title template gets the translated city name as its {0} argument.
            txtHeader.text = string.Format(headerText, cityName);

            RequestPlayerData();
        }

        void RequestPlayerData()
        {
            Main.GetSystem<LoadingOverlayDisplaySystem>().Show();

            SUGDataProvider dataProvider = Main.GetSystem<SUGDataProvider>();
            dataProvider.Request<TournamentPlayerResponse>(new GetTournamentPlayerSelf(tournamentId), OnPlayerDataLoaded, OnErrorOccurred);
        }

        void OnPlayerDataLoaded(TournamentPlayerResponse response)
        {
            // A failed response still opens page 0, only without updating the player's own stats.
            if (response.r == Response.SUCCESS)
            {
                currentPlayerData = response.data.stats;
            }
            
            SetNewPage(0);

            Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
        }


        void OnErrorOccurred(System.Exception e)
        {
            Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
        }

        void RequestLeaderboard()
        {

            Main.GetSystem<LoadingOverlayDisplaySystem>().Show();

            SUGDataProvider dataProvider = Main.GetSystem<SUGDataProvider>();

            // The toggle chooses between the friends-only and the global leaderboard request for
            // the same tournament and page.
            if (tglSelectFriends.isOn)
            {
                dataProvider.Request<LeaderboardResponse>(new GetLeaderboardFriends(tournamentId, currentPage), OnLeaderboardLoaded, OnErrorOccurred);
            }
            else
            {
                dataProvider.Request<LeaderboardResponse>(new GetLeaderboard(tournamentId, currentPage), OnLeaderboardLoaded, OnErrorOccurred);
            }
        }
        void OnLeaderboardLoaded(LeaderboardResponse response)
        {
            if (response.r == Response.SUCCESS)
            {
                Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();

                // numPages is taken from the response before pagination is redrawn, so the label
                // and buttons reflect the server's page count.
                numPages = response.Data.PageCount;
                UpdatePagination();
                Populate(response.Data);
            }
            else
            {
                // A non-success response is handled like a request error, which only hides the
                // overlay and keeps the current table.
                OnErrorOccurred(new System.Exception("Leaderboard load fail Exception"));
            }
        }

        void UpdatePagination()
        {
            // index 0 is 1 visually.
            int visualPage = currentPage + 1;
            txtPages.text = string.Format("{0}/{1}", visualPage, numPages);

            // For currentPage 0 and numPages 3, the label reads 1/3, next is enabled because 0 <
            // 2, and previous is disabled.
            bool nextPageExists = currentPage < numPages - 1;
            bool previousPageExists = currentPage > 0;

            btnNextPage.interactable = nextPageExists;
            btnPreviousPage.interactable = previousPageExists;
        }

        public override void Hide()
        {
            base.Hide();
        }

        // [PER FRAME UPDATING]
        public override void UpdateView()
        {
            base.UpdateView();
        }
    }
}
