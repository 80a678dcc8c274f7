/*
 * Interfaces for a reference-counted asset set up from an asset bundle ref, and for disposable
 * holders of one.
 */
using System;
using Framework;
using AssetBundleBuilder;

namespace Loaders
{
    public interface IAssetRefHolder : IDisposable
    {
        IAssetRef assetRef { get; set; }
    }
    public interface IAssetRef : Common.IRef
    {
        void Init(AssetBundleRef abRef);
        bool unloadFlag { get; set; }
        Int32 ReferencedCount { get;}
        String name { get;}
    }

}
