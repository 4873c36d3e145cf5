/*
 * Renders one leaderboard row from a LeaderboardEntryData. It shows the rank, the user, completed
 * holes out of holeCount, hits, total distance and time played. The user management system is then
 * asked whether the entry is a friend or the local player. Either case swaps the row's background
 * for a gradient sprite. The base gets no colour override and a default colour.
 */
using Braravex.Extensions;
using Braravex.SUG.Networking;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG.UI
{
  public class StatsGlobalTableEntryWidget : BaseTableEntryWidget
  {
    private const string PREFAB_PATH = "Prefabs/UI/Widgets/StatsGlobalTableEntryWidget";

    private const string FRIEND_BACKGROUND = "Images/Sprites/UI/T_UI_GradientFriend";
    private const string PLAYER_BACKGROUND = "Images/Sprites/UI/T_UI_GradientPlayer";

    private readonly System.Collections.Generic.List<StatsGlobalEntryResultWidget> widgets;

    public StatsGlobalTableEntryWidget(LeaderboardEntryData data, int rowIndex, int holeCount) : base(PREFAB_PATH, rowIndex, false, default(Color))
    {
      var txtRank = Root.FindComponent<Text>("TxtRank");
      txtRank.text = data.Rank.ToString();

      var txtUser = Root.FindComponent<Text>("TxtUser");
      txtUser.text = data.Username;

      var txtCompletedHoleCount = Root.FindComponent<Text>("TxtCompletedHoleCount");
      // Completed holes are shown against the total passed in, for example 3 of 18 gives "3/18".
      txtCompletedHoleCount.text = string.Format("{0}/{1}", data.CompletedHoleCount, holeCount);

      var txtHitCount = Root.FindComponent<Text>("TxtHitCount");
      txtHitCount.text = data.HitCount.ToString();

      var txtDistance = Root.FindComponent<Text>("TxtDistance");
      txtDistance.text = data.TotalDistance.ToString();

      var txtTimePlay = Root.FindComponent<Text>("TxtTimePlayed");
      // Only hours and minutes are shown, at least two digits each: 1 h 5 min gives "01:05". Days
      // count as hours, so 26 hours shows "26:…".
      var txtStr = string.Format("{0}:{1}", ((int)data.TimePlayed.TotalHours).ToString("D2"), data.TimePlayed.Minutes.ToString("D2"));
      txtTimePlay.text = txtStr;

      // Friend is checked first, so an entry that is both friend and player gets the friend
      // background and keeps its label colours.
      var isFriend = Main.GetSystem<SUGUserManagementSystem>().Friends.IsFriend(data.Id);
      var isPlayer = Main.GetSystem<SUGUserManagementSystem>().IsPlayer(data.Id);

      // Rows that are neither friend nor player keep the prefab's background sprite and colour.
      var background = Root.FindComponent<Image>("ImgBackground");
      if (isFriend)
      {
        background.sprite = Braravex.Unity.Engine.ResourceManager.Self.Get<Sprite>(FRIEND_BACKGROUND);
        background.color = Color.white;
      }
      else if (isPlayer)
      {
        background.sprite = Braravex.Unity.Engine.ResourceManager.Self.Get<Sprite>(PLAYER_BACKGROUND);
        background.color = Color.white;
        // Only the player's row turns its labels white, to go with the player gradient.
        this.UpdateLabelColor(Color.white);
      }
    }

    public override void Destroy()
    {
      base.Destroy();
    }
  }
}
