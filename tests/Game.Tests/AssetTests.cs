/*
 * Tests the asset layer against bundle files written as newline-separated asset listings into a
 * per-test streaming folder. The constructor builds the #Loaders object with its cache manager and
 * dynamic group and initializes the WWW loader. It sets both bundle paths before
 * AssetBundleCacheManager.Initialize and drives that setup enumerator to its end, so every test
 * starts with loading ready. Each test then loads through AssetLoader, AssetPoolLoader or the WWW
 * loader directly, advances frames with Engine.Run or Engine.Step, and asserts on callback
 * results, reference counts, pool contents or completion order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AssetBundleBuilder;
using CustomShaders;
using GameState;
using Loaders;
using PoolSystem;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class AssetTests : EngineTest
    {
        /// <summary>
        /// Ends in a slash so a bundle name can be appended with plain string concatenation, as
        /// MakeBundle and the LoadWWW calls do.
        /// </summary>
        private readonly string m_BundlePath;

        public AssetTests()
        {
            m_BundlePath = Path.Combine(PersistentPath, "bundles") + "/";
            // CreateDirectory does nothing when the folder already exists, so a reused persistent
            // path does not make the constructor throw.
            Directory.CreateDirectory(m_BundlePath);
            // as UpdateScript builds its #Loaders object, then the bundle layer
            var loaders = new GameObject("#Loaders");
            CachedAssetGroupDynamic group = loaders.AddComponent<CachedAssetGroupDynamic>();
            // The cache manager gets the group from the same object before any load is issued.
            loaders.AddComponent<AssetCacheManager>().m_CachedAssetGroupDynamic = group;
            AssetBundleWWWLoader.Initialize();
            // The writable path names a "none" folder that nothing here creates, while every
            // bundle the tests write goes to the streaming path.
            AssetBundleCacheManager.SetAssetBundleWritablePath(Path.Combine(PersistentPath, "none"));
            AssetBundleCacheManager.SetAssetBundleStreamingPath(m_BundlePath);
            // Initialize hands back an enumerator; stepping it with an empty loop finishes setup
            // synchronously inside the constructor instead of across frames.
            var setup = AssetBundleCacheManager.Initialize();
            while (setup.MoveNext())
            {
            }
        }

        /// <summary>
        /// The file's content is the asset paths joined by newlines; with no assets the file is
        /// empty, which is how the priority test makes its three bundles.
        /// </summary>
        private void MakeBundle(string abname, params string[] assets)
        {
            File.WriteAllText(m_BundlePath + abname, string.Join("\n", assets));
        }

        /// <summary>
        /// Two identical requests are queued before any frame runs; both callbacks must get the
        /// same IAssetRef, and once each holder unloads and the cache is cleared its count is back
        /// to 0.
        /// </summary>
        [Fact]
        public void LoadingAnAssetTwiceSharesOneReferenceAndReleasingBothFreesIt()
        {
            MakeBundle("hero.ab", "assets/models/hero.prefab");
            var got = new List<KeyValuePair<GameObject, IAssetRef>>();
            LoadAssetRefCallback<GameObject> callback = (args, prefab, assetRef) => got.Add(new KeyValuePair<GameObject, IAssetRef>(prefab, assetRef));

            AssetLoader.LoadAssetAsGameObject(null, "hero.ab", "hero", false, 1, callback, null);
            AssetLoader.LoadAssetAsGameObject(null, "hero.ab", "hero", false, 1, callback, null);
            Engine.Run(5);

            Assert.Equal(2, got.Count);
            // The loaded object carries the bundle's name, "hero.ab", not the asset name "hero".
            Assert.Equal("hero.ab", got[0].Key.name);
            Assert.Same(got[0].Value, got[1].Value);
            var first = new AssetRefHolder { assetRef = got[0].Value };
            var second = new AssetRefHolder { assetRef = got[1].Value };
            Engine.Run(2);

            // Each holder releases one reference, so two Unload calls balance the two loads.
            first.Unload();
            second.Unload();
            AssetCacheManager.Clear(false);

            Assert.Equal(0, got[0].Value.ReferencedCount);
        }

        /// <summary>
        /// Wraps pooled instances to count the lifecycle hooks; Despawn counts before calling base,
        /// while OnCreate and Respawn count after.
        /// </summary>
        private class CountingAsset : PooledAsset
        {
            public int created, respawned, despawned;

            protected override void OnCreate(SpawnPool pool)
            {
                base.OnCreate(pool);
                created++;
            }

            public override void Respawn()
            {
                base.Respawn();
                respawned++;
            }

            public override void Despawn()
            {
                despawned++;
                base.Despawn();
            }
        }

        /// <summary>
        /// The second spawn is asserted with no frame run in between, so a despawned instance must
        /// be handed back synchronously within SpawnGameObject, reactivated, and counted as one
        /// respawn with no second creation.
        /// </summary>
        [Fact]
        public void APoolHandsBackADespawnedInstanceAndCallsItsHooks()
        {
            SpawnPool pool = PoolManager.GetSpawnPool("#test");
            // Makes the pool build CountingAsset wrappers, so the spawned PooledAsset can be cast
            // back to read its counters.
            pool.pooledAssetCreator = (p, t) => PooledAsset.Create<CountingAsset>(p, t);
            MakeBundle("fx.ab", "assets/fx/spark.prefab");
            var spawned = new List<PooledAsset>();
            LoadSpawnPoolCallback callback = (args, asset) => spawned.Add(asset);

            AssetPoolLoader.SpawnGameObject(null, "#test", "fx.ab", "spark", false, callback, null);
            Engine.Run(5);
            Assert.Single(spawned);
            var first = (CountingAsset)spawned[0];
            Assert.Equal(1, first.created);

            first.Despawn();
            Assert.False(first.gameObject.activeSelf);
            AssetPoolLoader.SpawnGameObject(null, "#test", "fx.ab", "spark", false, callback, null);

            Assert.Equal(2, spawned.Count);
            Assert.Same(first, spawned[1]);
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal(1, first.created);
            Assert.Equal(1, first.respawned);
            Assert.Equal(1, first.despawned);
            // Reuse keeps the pool at one instance instead of two.
            Assert.Equal(1, pool.Count);
        }

        /// <summary>
        /// cullAbove = 1 allows one despawned instance, cullDelay = 0 lets the next pass cull, and
        /// cullMaxPerPass = 5 is no constraint here: two despawned instances minus a limit of one
        /// leaves one culled, so one stays in _despawned and pool.Count is 1.
        /// </summary>
        [Fact]
        public void APoolCullsDespawnedInstancesAboveItsLimit()
        {
            SpawnPool pool = PoolManager.GetSpawnPool("#cull");
            var prefab = new GameObject("box");
            var pp = new PrefabPool(prefab.transform) { cullAbove = 1, cullDelay = 0f, cullMaxPerPass = 5 };
            pool.SetupPrefabPool(pp);
            pool.CreatePrefabPool(pp);
            // Two Spawn calls on the same prefab must give two distinct instances, or the culling
            // count below would not be tested.
            var a = PooledAsset.Create<PooledAsset>(pool, pool.Spawn(prefab.transform));
            var b = PooledAsset.Create<PooledAsset>(pool, pool.Spawn(prefab.transform));
            Assert.NotSame(a, b);

            a.Despawn();
            b.Despawn();
            Engine.Run(2);

            Assert.Single(pp._despawned);
            Assert.Equal(1, pool.Count);
        }

        /// <summary>
        /// With eSync the callback runs inside LoadWWW, so it is checked with no frame advanced;
        /// the same request at eMid is queued, and its error only arrives after frames run.
        /// </summary>
        [Fact]
        public void ALoadWithAMissingBundleReachesItsFailureCallback()
        {
            string error = null;
            AssetBundleRef holder = null;
            AssetBundleWWWLoader.Instance.LoadWWW("gone.ab", m_BundlePath + "gone.ab", eABLoadPriority.eSync, (name, h, e) => { holder = h; error = e; }, false);

            Assert.Null(holder);
            Assert.Contains("gone.ab", error);
            bool needDownload;
            // For a bundle that does not exist the async request is null rather than a request
            // that fails later.
            Assert.Null(AssetBundleCacheManager.LoadAssetBundleAsync("gone.ab", eABLoadPriority.eMid, out needDownload));

            string queuedError = null;
            AssetBundleWWWLoader.Instance.LoadWWW("gone.ab", m_BundlePath + "gone.ab", eABLoadPriority.eMid, (name, h, e) => queuedError = e, false);
            Engine.Run(10);
            Assert.Contains("gone.ab", queuedError);
        }

        /// <summary>
        /// The requests are queued low, mid, high, and completion is expected high, mid, low, so
        /// priority and not arrival order decides. LoadHit_Threshold is set to 1 after one frame
        /// and before queueing.
        /// </summary>
        [Fact]
        public void PrioritiesOrderTheQueuedLoads()
        {
            MakeBundle("low.ab");
            MakeBundle("mid.ab");
            MakeBundle("high.ab");
            AssetBundleWWWLoader loader = AssetBundleWWWLoader.Instance;
            Engine.Step();
            loader.LoadHit_Threshold = 1;
            var order = new List<string>();
            WWWAssetCallbackGroup.AssetBundleLoaderCallback done = (name, h, e) => order.Add(name);

            loader.LoadWWW("low.ab", m_BundlePath + "low.ab", eABLoadPriority.eLow, done, false);
            loader.LoadWWW("mid.ab", m_BundlePath + "mid.ab", eABLoadPriority.eMid, done, false);
            loader.LoadWWW("high.ab", m_BundlePath + "high.ab", eABLoadPriority.eHigh, done, false);
            Engine.Run(10);

            Assert.Equal(new[] { "high.ab", "mid.ab", "low.ab" }, order);
        }

        /// <summary>
        /// Dependencies are registered before ui.ab is requested; after five frames the request
        /// must be done and the panel prefab loadable from its main bundle.
        /// </summary>
        [Fact]
        public void ABundleWaitsForTheBundlesItDependsOn()
        {
            MakeBundle("shared.ab", "assets/textures/shared.png");
            MakeBundle("ui.ab", "assets/ui/panel.prefab");
            AssetBundleCacheManager.SetDependencies("ui.ab", new[] { "shared.ab" });
            bool needDownload;

            AssetBundleLoadRequestBase request = AssetBundleCacheManager.LoadAssetBundleAsync("ui.ab", eABLoadPriority.eMid, out needDownload);
            Engine.Run(5);

            Assert.True(request.isDone);
            Assert.NotNull(request.MainAssetBundle.LoadAsset<GameObject>("panel"));
        }

        // LoadingScript's first bundle: the shipped shader.ab gives ShaderManager its ShaderLoader (a blank
        // placeholder), whose warm-up runs on the GameModeManager and marks the shaders loaded.
        [Fact]
        public void TheShippedShaderBundleLoadsItsPlaceholderLoaderAndFinishes()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the build output to the folder holding Game.sln. TrimEnd matters
            // because BaseDirectory ends in a separator: GetDirectoryName of "/a/b/" is "/a/b", so
            // without it the first step would not move up.
            while (!File.Exists(Path.Combine(root, "Game.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // Points the streaming path at the repository's shipped bundles instead of this test's
            // folder.
            AssetBundleCacheManager.SetAssetBundleStreamingPath(Path.Combine(root, "Assets", "StreamingAssets", "LinuxPlayer"));
            new GameObject("#GameModeManager").AddComponent<GameModeManager>();

            ShaderLoadRequest request = ShaderManager.Instance.LoadShader("shader.ab", 2);
            Engine.Run(10);

            // MoveNext returning false means the shader request has nothing left to do after ten
            // frames.
            Assert.False(request.MoveNext());
        }
    }
}
