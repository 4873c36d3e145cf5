using System;
using Braravex.Core.UI;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;

namespace Braravex.SUG
{
	/// <summary>
	/// Shared base for the tournament info panels: holds the list entry and the detail data fetched
	/// for it.
	/// </summary>
	public class PnlTM_TournamentInfo : UIPanel
	{
		private TournamentData data;
		protected TournamentInfoData infoData;

		/// <summary>
		/// Raised only through the Data setter when the reference actually changes.
		/// </summary>
		protected event Action<TournamentData> OnDataUpdated;

		protected TournamentData Data {
			get {
				return data;
			}
			// Reference comparison: assigning the same object raises no event.
			set {
				if (data == value) {
					// data not really changed
					return;
				}

				data = value;

				// data has changed
				if (OnDataUpdated != null) OnDataUpdated(data);
			}
		}

		protected bool HasReceivedData {
			get {
				return !(Data == null);
			}
		}

		public override void Init()
		{
			base.Init();
		}

		public override void Show()
		{
			base.Show();
		}

		public override void Hide()
		{
			base.Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}

		/// <summary>
		/// Skips the request when the loaded data is the entry's tournament; otherwise drops old
		/// data and asks for new.
		/// </summary>
		public void SetEventDetails(TournamentInfoData infoData)
		{
			if (data != null && data.TournamentId == infoData.Id) {
				return;
			}

			// Written to the field directly, so clearing raises no OnDataUpdated and
			// HasReceivedData is false until the reply.
			data = null;
			this.infoData = infoData;

			var dataProvider = Main.GetSystem<SUGDataProvider>();
			dataProvider.Request<TournamentData>(new GetTournamentInfo(infoData.Id), HandleOnEventDetailsReceived);
		}

		protected virtual void HandleOnEventDetailsReceived(TournamentData data)
		{
			Data = data;
		}
	}
}
