/*
 * Keeps the player's friend list and a cache of friend pictures keyed by friend id.
 * UpdateFriendDataFromServer requests GetFriends through SUGDataProvider. OnFriendsReceived then
 * replaces the list and starts a download for each friend whose id is not yet cached. Only after
 * that does the caller's callback get the response. Downloads fill cachedProfilePictures from
 * their HTTP callbacks, so GetProfilePicture returns null for a friend until that friend's
 * download has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using Braravex;
using Braravex.Engine.Networking;
using Braravex.SUG;
using Braravex.SUG.Networking;
using UnityEngine;

public class FriendManagerSystem : ISystem
{
    private List<GetFriendsResponse.FriendData> friends = new List<GetFriendsResponse.FriendData>();
    private readonly Dictionary<long, Texture2D> cachedProfilePictures = new Dictionary<long, Texture2D>();

    public void UpdateFriendDataFromServer(Action<GetFriendsResponse> onReceived)
    {
        // onException is left at its default, so only the success path is handled here.
        Main.GetSystem<SUGDataProvider>().Request(new GetFriends(), friendsResponse =>
        {
            // The list is replaced before the caller's callback runs, so inside onReceived the
            // Friends, IsFriend and GetFriend members already reflect the new data.
            OnFriendsReceived(friendsResponse);

            onReceived(friendsResponse);
        });
    }

    private void OnFriendsReceived(GetFriendsResponse response)
    {
        var uriBuilder = Main.GetSystem<UriBuilderSystem>();
        this.friends = response.data.Friends.ToList();

        foreach (var friend in friends)
        {
            // An id enters the cache only when its download callback stores a texture. A refresh
            // that arrives before then, or after a download with no response, requests the picture
            // again.
            if (!cachedProfilePictures.ContainsKey(friend.Id))
            {
                var url = uriBuilder.GetAbsoluteUri(new ProfilePictureRequest(friend.Url));
                DownloadProfilePicture(friend.Id, url);
            }
        }
    }

    /// <summary>
    /// Built here to turn a friend's picture URL into an absolute URI through UriBuilderSystem; its
    /// PID, PSK and Process overrides do nothing.
    /// </summary>
    public class ProfilePictureRequest : Request<SimpleResponse>
    {
        public ProfilePictureRequest(string url) : base(url)
        {
        }

        public override void AppendPID(int pid)
        {
        }

        public override void AppendPSK(string psk)
        {
        }

        public override void Process(HTTPRequest httpRequest)
        {
        }
    }

    /// <summary>
    /// Returns the internal list itself, which is replaced with a new list on each refresh.
    /// </summary>
    public List<GetFriendsResponse.FriendData> Friends { get { return friends; } }
    public bool HasFriends { get { return this.friends != null && this.friends.Count > 0; } }

    public Texture2D GetProfilePicture(long id)
    {
        Texture2D picture;
        cachedProfilePictures.TryGetValue(id, out picture);

        if (picture != null)
        {
            return picture;
        }

        return null;
    }

    private void DownloadProfilePicture(long id, string url)
    {
        Debug.Log("Downloading profile picture from: " + url);
        var texture2D = new Texture2D(4, 4, TextureFormat.DXT1, false);

        new HTTPRequest(new Uri(url), (request, response) =>
        {
            // A null response leaves the cache untouched, so the picture is requested again on the
            // next refresh.
            if (response != null)
                cachedProfilePictures[id] = response.DataAsTexture2D;
        }).Send();
    }

    public bool IsFriend(long playerId)
    {
        if (this.friends == null || this.friends.Count == 0)
            return false;

        return friends.Any(friend => friend.Id == playerId);
    }

    public GetFriendsResponse.FriendData GetFriend(long id)
    {
        // IsFriend has already confirmed a match, so First cannot throw here.
        if (IsFriend(id))
            return friends.First(friend => friend.Id == id);

        return null;
    }

    public void Tick()
    {
    }

    public void PostInitialize()
    {
    }

    public void Reset()
    {
    }
}
