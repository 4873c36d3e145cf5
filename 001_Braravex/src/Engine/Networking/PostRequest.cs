/*
 * Request base for POST calls: Process switches the HTTPRequest to POST and attaches the form
 * given at construction, and the PID and PSK hooks add those values as form fields.
 */
using BestHTTP;
using BestHTTP.Forms;
using Braravex.Extensions;

namespace Braravex.Engine.Networking
{
	public abstract class PostRequest<TResponse> : Request<TResponse>
	{
		private readonly HTTPFormBase form;

		protected PostRequest(string[] path) : this (path, null)
		{}

		protected PostRequest(string path) : this (new string[] {path}, null)
		{}

			protected PostRequest(string path, HTTPFormBase form) : this (new string[] {path}, form)
		{}

		/// <summary>
		/// The path-only constructors store a null form, while AppendPID and AppendPSK call
		/// AddField on the form and so need one to have been passed.
		/// </summary>
		protected PostRequest(string[] path, HTTPFormBase form) : base (path)
		{
			this.form = form;
		}

		public HTTPFormBase Form
		{
			get
			{
				return form;
			}
		}

		public override void AppendPID (int pid)
		{
			// For example, pid 42 is added as the field pid with the text "42".
			form.AddField("pid", pid.ToString());
		}

		public override void AppendPSK (string psk)
		{
			form.AddField("psk", psk);
		}

		public override void Process(HTTPRequest httpRequest)
		{
			httpRequest.MethodType = HTTPMethods.Post;
			httpRequest.SetForm(form);
		}

		public override string ToString ()
		{
			// Path is already a string here, so ToString(",") relies on an extension from
			// Braravex.Extensions.
			return string.Format ("[UriType: path={0}, form={1}]", Path.ToString(","), form);
		}
	}
}
