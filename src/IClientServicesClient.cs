/*
 * Declares a client that is set up once with a base address and credentials, then sends GET, POST,
 * PUT and DELETE calls to a URL and returns each result as the caller's type T.
 */
namespace GisCore
{
    public interface IClientServicesClient
    {
        /// <summary>
        /// この処理はアプリケーション起動時に1度だけ呼ばれます
        /// </summary>
        /// <param name="baseAddress"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        void Initialize(string baseAddress, string userName, string password);

        T CallGet<T>(string url, object parameter);
        T CallPost<T>(string url, object parameter);
        T CallPut<T>(string url, object parameter);
        T CallDelete<T>(string url, object parameter);
    }
}
