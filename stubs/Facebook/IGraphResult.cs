// Stands in for the Facebook SDK's Facebook.Unity.IGraphResult: the answer of a Graph API call.
namespace Facebook.Unity
{
    public interface IGraphResult
    {
        /// <summary>The answer's JSON text.</summary>
        string RawResult { get; }
    }
}
