// Stand-in for Unity's WWW download, for images: there is no network, so the download is done when the
// coroutine that yields it goes on (the next frame), and the image is a blank texture named after the url.
namespace UnityEngine
{
    public class WWW : System.IDisposable
    {
        public WWW(string url) { this.url = url; }

        public string url { get; }
        public Texture2D texture { get { return new Texture2D { name = url }; } }

        /// <summary>
        /// Frees nothing here; Unity's Dispose releases the download.
        /// </summary>
        public void Dispose() { }
    }
}
