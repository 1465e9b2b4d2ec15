// Stand-in for Facebook.Unity's callback types (Facebook SDK): the delegates and the result interfaces
// the game's FacebookService reads, and one plain result class behind them.
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    internal class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
    {
        public Result(Dictionary<string, object> resultDictionary, bool cancelled)
        {
            this.ResultDictionary = resultDictionary;
            this.RawResult = Json.Serialize(resultDictionary);
            this.Cancelled = cancelled;
        }

        public string Error
        {
            // This is always null because nothing here fails, whereas the SDK's results carry an
            // error message when a call fails.
            get { return null; }
        }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }

        public bool Cancelled { get; private set; }

        public override string ToString()
        {
            return this.RawResult;
        }
    }
}
