/*
 * Tracks one asset bundle load as a request a coroutine can yield on: MoveNext keeps the coroutine
 * waiting until Finish marks the request done, records the error and takes one retain on the
 * bundle. AutoRelease later hands that hold back, at most once per request.
 */
namespace AssetBundleBuilder
{
    using System.Collections;

    public class AssetBundleLoadRequestBase : IEnumerator
    {
        protected AssetBundleRef m_MainAssetBundle;
        protected bool m_IsDone;
        protected bool m_Released;

        public AssetBundleLoadRequestBase(string assetBundleName)
        {
            this.assetBundleName = assetBundleName;
        }

        public string assetBundleName { get; private set; }

        public string error { get; private set; }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public AssetBundleRef MainAssetBundle
        {
            get { return m_MainAssetBundle; }
        }

        /// <summary>
        /// Only the first call counts and later calls are ignored, so the bundle is retained at
        /// most once. A null bundleRef still marks the request done, with only the error set.
        /// </summary>
        internal void Finish(AssetBundleRef bundleRef, string loadError)
        {
            if (m_IsDone)
            {
                return;
            }
            m_IsDone = true;
            error = loadError;
            if (bundleRef != null)
            {
                m_MainAssetBundle = bundleRef;
                bundleRef.Retain();
            }
        }

        public void AutoRelease()
        {
            // Skips a second release, and skips a request that never got a bundle, matching the
            // single Retain in Finish.
            if (m_Released || m_MainAssetBundle == null)
            {
                return;
            }
            m_Released = true;
            m_MainAssetBundle.AutoRelease();
        }

        // For scene bundles: the loaded scene keeps what it took out of the bundle, so the bundle
        // may go once no one else holds it.
        public void AutoReleaseAndUnloadFalse()
        {
            AutoRelease();
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !m_IsDone;
        }

        public void Reset()
        {
        }
    }
}
