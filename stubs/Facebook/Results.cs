// Stand-in for the Facebook SDK for Unity's delegates, results and AccessToken (Facebook.Unity), as
// FBController uses them.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>
	/// Declares the SDK's callback delegates, result interfaces and token type; FB answers every
	/// call with one Result instance cast to the interface its callback expects, and only code
	/// inside this assembly can set AccessToken.CurrentAccessToken.
	/// </summary>
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult { }

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }
	}

	// One plain result class answers every kind of call.
	internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IAppLinkResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public AccessToken AccessToken { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
		public string PostId { get; set; }
		public string Url { get; set; }

		public override string ToString()
		{
			return Error != null ? "error: " + Error : Cancelled ? "cancelled" : RawResult;
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
		{
			TokenString = tokenString;
			UserId = userId;
			Permissions = permissions;
		}
	}
}
