/*
 * Sends HTTP requests through BestHTTP and turns the replies into typed results or text. Each
 * Request object gets its URI from a UriBuilderSystem, by default the one from Main, and
 * configures the HTTPRequest in Process before it is sent. The completion callback pulls the body
 * out with ExtractResponseAsText, then either deserializes it as JSON or passes it on raw.
 * Failures go to the caller's onException, and Request falls back to the static
 * OnUnhandledExceptionOccurred event; without any handler, most paths throw. A static counter
 * numbers requests in the log so that each response can be matched to its request.
 */
using System;
using Newtonsoft.Json;
using Braravex.Core;
using BestHTTP;
using UnityEngine;

namespace Braravex.Engine.Networking
{
	public class NetworkDataProvider
	{
		/// <summary>
		/// Shared by all instances. It is read before sending and bumped only after Send returns,
		/// so a request that fails while being built reuses the same number.
		/// </summary>
		private static int DEBUG_ID_COUNTER = 0;

		public static event Action<Exception> OnUnhandledExceptionOccurred;

		public NetworkDataProvider()
		{}

		public void Request<TResponse>(Request<TResponse> request, Action<TResponse> onComplete, Action<Exception> onException, UriBuilderSystem uriBuilderSystem = null)
		{
			// With no handler given, failures go to the static OnUnhandledExceptionOccurred event;
			// if nothing subscribes there either, the exception is rethrown.
			if(onException == null)
			{
				// This copies the event's current subscribers, so handlers added later do not
				// reach this request.
				onException = OnUnhandledExceptionOccurred;
			}

			// Captured before the increment, so the callback, which runs later, logs the same
			// number as the request line.
			int currentDebugIndex = DEBUG_ID_COUNTER;

			if(uriBuilderSystem == null)
			{
				uriBuilderSystem = Main.GetSystem<UriBuilderSystem>();
			}
			
			try
			{
				Uri uri = uriBuilderSystem.GetUri(request);
				// The lambda runs when BestHTTP finishes the request and carries the typed
				// callbacks into DeserializeResponse.
				HTTPRequest httpRequest = new HTTPRequest(uri, (httprequest, httpresponse) => 
															{ 
																DeserializeResponse(httprequest, httpresponse, onComplete, onException, currentDebugIndex);
															});

				// The request sets its method and body here; PostRequest, for example, switches to
				// POST and attaches its form.
				request.Process(httpRequest);

				httpRequest.Send();
				Debug.Log("<color=yellow>Request[" + currentDebugIndex + "]@NetworkJsonDataProvider:</color>\n" + uri.AbsoluteUri);
				
				DEBUG_ID_COUNTER++;
			}
			catch (UriFormatException ex)
			{
				// Raised from GetUri when the scheme, host, port and path do not form a valid URI.
				if(onException != null)
				{
					onException(ex);
				}
				else
				{
					Debug.Log("INVALID URI TYPE: " + request.GetType() + ", content= " + request.ToString() + ", builder=" + uriBuilderSystem.ToString());
					throw ex;
				}
			}
			catch (Exception ex)
			{
				// Any other failure while building, configuring or sending is routed the same way.
				if (onException != null)
				{
					onException(ex);
				}
				else
				{
					Debug.Log("Unhandled exception: " + request.GetType() + ", content= " + request.ToString() + ", builder=" + uriBuilderSystem.ToString());
					throw ex;
				}
			}
		}

		/// <summary>
		/// Same as Request, but hands the reply to onComplete as raw text.
		/// </summary>
		public void RequestAsText<TResponse>(Request<TResponse> request, Action<string> onComplete, Action<Exception> onException = null, UriBuilderSystem uriBuilderSystem = null)
		{		
			// Unlike Request, onException is optional here and is not replaced by the global
			// event.
			int currentDebugIndex = DEBUG_ID_COUNTER;
			
			if(uriBuilderSystem == null)
			{
				uriBuilderSystem = Main.GetSystem<UriBuilderSystem>();
			}
			
			// Only UriFormatException is caught below; any other exception from building,
			// configuring or sending reaches the caller.
			try
			{
				Uri uri = uriBuilderSystem.GetUri(request);
				HTTPRequest httpRequest = new HTTPRequest(uri, (httprequest, httpresponse) => 
															{ 
																ReturnResponseText(httprequest, httpresponse, onComplete, onException, currentDebugIndex);
															});

				request.Process(httpRequest);

				httpRequest.Send();
				Debug.Log("<color=yellow>Request[" + currentDebugIndex + "]@NetworkJsonDataProvider:</color>\n" + uri.AbsoluteUri);
				
				DEBUG_ID_COUNTER++;
			}
			catch (UriFormatException ex)
			{
				if(onException != null)
				{
					onException(ex);
				}
				else
				{
					Debug.Log("INVALID URI TYPE: " + request.GetType() + ", content= " + request.ToString() + ", builder=" + uriBuilderSystem.ToString());
					throw ex;
				}
			}
		}

		private void ReturnResponseText(HTTPRequest request, HTTPResponse response, Action<string> onComplete, Action<Exception> onException = null, int debugCounter = 0)
		{
			string responseText = ExtractResponseAsText(request, response, onException, debugCounter);
			// An empty string means extraction failed and the error already went to onException.
			if(string.IsNullOrEmpty(responseText))
			{
				return;
			}
			// onComplete receives the body unparsed, exactly as DataAsText returned it.
			onComplete(responseText);
		}

		private void DeserializeResponse<TReturnValue>(HTTPRequest request, HTTPResponse response, Action<TReturnValue> onComplete, Action<Exception> onException = null, int debugCounter = 0)
		{
			// An empty string here means the error was already reported, so onComplete is not
			// called as well.
			string responseText = ExtractResponseAsText(request, response, onException, debugCounter);
			if(string.IsNullOrEmpty(responseText))
			{
				return;
			}

			TReturnValue deserializedResponse;
			try
			{
				// Only JsonReaderException is handled; other exceptions from JsonConvert propagate
				// out of the callback.
				deserializedResponse = JsonConvert.DeserializeObject<TReturnValue>(responseText);
			}
			catch(JsonReaderException ex)
			{
				if(onException != null)
				{
					onException(ex);

					// When the caller supplied its own handler, the global event also hears parse
					// errors, if anything subscribes to it.
					if(onException != OnUnhandledExceptionOccurred && OnUnhandledExceptionOccurred != null)
					{
						// The inequality test uses delegate equality, so when Request had set
						// onException to the event itself, the error is not delivered twice.
						OnUnhandledExceptionOccurred(ex);
					}
				}
				else if (Application.isEditor)
				{
					Exception exception = new ApplicationException(string.Format("Failure parsing jsonData: {0}", responseText), ex);
					HandleException(exception, onException);
				}

				return;
			}
				
			onComplete(deserializedResponse);
		}

		private string ExtractResponseAsText(HTTPRequest request, HTTPResponse response, Action<Exception> onException = null, int debugCounter = 0)
		{
			// Each failure below reports through HandleException and returns an empty string,
			// which the callers read as already handled.
			if(request == null)
			{
				Exception ex = new ArgumentNullException("request");
				HandleException(ex, onException);

				return string.Empty;
			}
			
			// Covers both a missing response and a request that ended with an exception, and
			// forwards that exception as it is.
			if(response == null || request.Exception != null)
			{
				HandleException(request.Exception, onException);

				return string.Empty;
			}

			string jsonResponse = response.DataAsText;

			// An empty body also counts as failure, so a successful reply with no content never
			// reaches onComplete.
			if(string.IsNullOrEmpty(jsonResponse))
			{
				Exception ex = new ApplicationException("Failure parsing HTTPResponse to jsonData");
				HandleException(ex, onException);

				return string.Empty;
			}
			
			Debug.Log("<color=green>Response[" + debugCounter + "]@NetworkJsonDataProvider:</color>\n" + jsonResponse);
			return jsonResponse;
		}

		private void HandleException(Exception exception, Action<Exception> handler)
		{
			// Without a handler, the exception is thrown from inside the BestHTTP completion
			// callback.
			if(handler != null)
			{
				handler(exception);
			}
			else
			{
				throw exception;
			}
		}
	}
}
