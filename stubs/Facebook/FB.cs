// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): not the vendor's code; only what the game calls.
// Sign-in is a service that is not rebuilt: a login answers "cancelled" and a Graph request answers an error,
// unless a test set an answer with the stand-in-only SetStandInLogin / SetStandInGraphResult.
// Callbacks arrive on the frame loop, as the SDK delivers them on Unity's main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            this.TokenString = tokenString;
            this.UserId = userId;
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    internal class StandInResult : ILoginResult, IGraphResult
    {
        public bool Cancelled { get; set; }
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        private static AccessToken loginAnswer;
        private static IDictionary<string, object> graphAnswer;

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            EngineStandIn.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Deliver(callback, new StandInResult { AccessToken = loginAnswer, Cancelled = loginAnswer == null });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            var result = new StandInResult();
            if (graphAnswer != null)
                result.ResultDictionary = new Dictionary<string, object>(graphAnswer);
            else
                result.Error = "Facebook stand-in: no Graph API answer for " + query;
            Deliver(callback, result);
        }

        /// <summary>Stand-in only: the next logins succeed with this token (null: they are cancelled again).</summary>
        public static void SetStandInLogin(string tokenString, string userId)
        {
            loginAnswer = tokenString == null ? null : new AccessToken(tokenString, userId);
        }

        /// <summary>Stand-in only: the Graph API answers this dictionary (null: it answers an error again).</summary>
        public static void SetStandInGraphResult(IDictionary<string, object> result)
        {
            graphAnswer = result;
        }

        private static void Deliver<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
                EngineStandIn.Post(() => callback(result));
        }
    }

    public static class Utilities
    {
        /// <summary>The value under key as T, or (with a warning) T's default when it is absent or of another type.</summary>
        public static T GetValueOrDefault<T>(this IDictionary<string, object> dictionary, string key)
        {
            object value;
            if (dictionary != null && dictionary.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            Debug.LogWarning("Did not find expected value '" + key + "' in dictionary");
            return default(T);
        }
    }
}
