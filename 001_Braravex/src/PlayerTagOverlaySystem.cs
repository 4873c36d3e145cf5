/*
 * Shows a name-tag overlay for another player on the UI and removes it when the map is panned far
 * enough or its close button is pressed. OpenTagOverlayNormal and OpenTagOverlayFriend both go
 * through OpenTagOverlay, which replaces the previously opened overlay before creating a new one
 * from the plain or friend prefab. Overlays are keyed by player id in listPlayersOverlay, which
 * UpdateTagOverlayPosition and DestroyOverlayTag also read. The player's name is filled in later
 * by an asynchronous user request.
 */
using Braravex.Core.UI;
using Braravex.Engine.Map;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Braravex.SUG.Persistency;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Braravex.Utility;
using Braravex.Extensions;
using Braravex.SUG.TM;
using Braravex.SUG.UI;

public class PlayerTagOverlaySystem
{
    /// <summary>
    /// The last opened overlay, its player id and its map handler are kept so the next open can
    /// unsubscribe the handler and destroy that overlay.
    /// </summary>
    private GameObject currentTagOverlay;
    private long currentTagOverlayId; 
    private Action currentTagOverlayMoveHandler;
    private FriendManagerSystem friendManager;
    /// <summary>
    /// Open overlays by player id; a second open for an id already present does nothing.
    /// </summary>
    private Dictionary<long, GameObject> listPlayersOverlay = new Dictionary<long, GameObject>();
    readonly string prefabPathNormal ="Prefabs/UI/PlayerTagOverlaySimple";
    readonly string prefabPathFriend ="Prefabs/UI/PlayerTagOverlayFriend";
    public PlayerTagOverlaySystem()
    {
        friendManager = Braravex.Main.GetSystem<FriendManagerSystem>();
    } 

    public void UpdateTagOverlayPosition(long playerId, Vector3 position)
    {
        // The Dictionary indexer throws KeyNotFoundException when no overlay is open for playerId.
        listPlayersOverlay[playerId].transform.position = position;
    }

    public void OpenTagOverlayNormal(long assignedPlayerId)
    {
        OpenTagOverlay(assignedPlayerId, prefabPathNormal);
    }
    public void OpenTagOverlayFriend(long assignedPlayerId)
    {
        // When no picture is returned, the avatar image keeps what the prefab shows.
        Texture2D pic = friendManager.GetProfilePicture(assignedPlayerId);
        OpenTagOverlay(assignedPlayerId, prefabPathFriend, pic);
    }

    private void OpenTagOverlay(long assignedPlayerId, string prefabPath, Texture2D profilePicture = null)
    {
        // Nothing is created when an overlay for this id is already open, or when IsPlayer returns
        // true for it.
        if (!listPlayersOverlay.ContainsKey(assignedPlayerId) && !Braravex.Main.GetSystem<SUGUserManagementSystem>().IsPlayer(assignedPlayerId))
        {
            if (currentTagOverlay != null)
            {
                // The handler is removed before the object is destroyed, so later map moves no
                // longer reach the old overlay's closure.
                OnlineMaps.instance.OnChangePosition -= currentTagOverlayMoveHandler;
                GameObject.Destroy(currentTagOverlay);
                listPlayersOverlay.Remove(currentTagOverlayId); 
                currentTagOverlayId = 0; 
            }

            GetFriendsResponse.FriendData friend = friendManager.GetFriend(assignedPlayerId);

            GameObject tagPrefab = Resources.Load<GameObject>(prefabPath);          
            GameObject newOverlay = GameObject.Instantiate(tagPrefab);
            if(profilePicture != null)
            {
                var img = newOverlay.FindComponent<Image>("ImgAvatar");
                // The sprite spans the whole texture, with its pivot at the bottom-left corner (0,
                // 0).
                img.sprite = Sprite.Create(
                    profilePicture,
                    new Rect(0, 0, profilePicture.width, profilePicture.height),
                    new Vector2(0, 0));
            }

            Braravex.Main.GetSystem<SUGDataProvider>().Request(
                new GetUser(assignedPlayerId),
                user =>
                {
                    // The reply can come after the overlay was destroyed; Unity's null check on a
                    // destroyed object then skips the name update.
                    if (user != null && newOverlay != null)
                        newOverlay.FindComponent<Text>("TxtName").text = user.Name;
                });

            // SetParent keeps the world transform by default, so scale and z are reset to local
            // values right after.
            newOverlay.transform.SetParent(Braravex.Main.GetSystem<UISystem>()
                .UiRoot
                .FindComponent<RectTransform>("PnlSystemBarOffset")
                .transform);

            newOverlay.transform.localScale = new Vector3(1, 1, 1);
            newOverlay.transform.localPosition = new Vector3(newOverlay.transform.localPosition.x,
                                                             newOverlay.transform.localPosition.y,
                                                             0);

            Button btnClose = newOverlay.FindComponent<Button>("BtnClose");

            // Declared before assignment so the lambda can pass itself to DestroyOverlayTag and be
            // unsubscribed.
            Action destroyOverlayTagAction = null;
            var lastPosition = OnlineMaps.instance.position;
            destroyOverlayTagAction = () => {
                // The allowed pan shrinks as zoom grows: at zoom 10 the threshold is 0.00015, at
                // zoom 15 it is 0.0001, measured from the map position at open time.
                if (0.0015/OnlineMaps.instance.zoom < Vector3.Distance(OnlineMaps.instance.position, lastPosition))
                {
                    DestroyOverlayTag(assignedPlayerId, destroyOverlayTagAction);
                }
            };

            OnlineMaps.instance.OnChangePosition += destroyOverlayTagAction;
            // The close button passes the same handler, so closing also unsubscribes it from the
            // map.
            btnClose.onClick.AddListener(() => { DestroyOverlayTag(assignedPlayerId, destroyOverlayTagAction); });
            listPlayersOverlay.Add(assignedPlayerId, newOverlay);
            currentTagOverlay = newOverlay;
            currentTagOverlayId = assignedPlayerId;
            currentTagOverlayMoveHandler = destroyOverlayTagAction;
        }
    }

    public void DestroyOverlayTag(long assignedId, Action moveHandler)
    {
        // An unknown id is ignored; the current-overlay fields are left as they are.
        if (listPlayersOverlay.ContainsKey(assignedId))
        {
            OnlineMaps.instance.OnChangePosition -= moveHandler;
            GameObject.Destroy(listPlayersOverlay[assignedId]);
            listPlayersOverlay.Remove(assignedId);
        }
    }
}
