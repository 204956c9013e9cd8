// Stands in for the WiX bootstrapper application API and the Burn engine.
using System;
using System.Collections.Generic;

namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>
    /// Unlike the WiX API, where the engine builds these arguments through constructors and inputs
    /// such as PackageId or Status are read-only, every property in this stub has a public setter,
    /// so a test can build and fill any of them.
    /// </summary>
    public class CreateEventArgs : EventArgs
    {
        public IEngine Engine { get; set; }
        public IBootstrapperCommand Command { get; set; }
    }

    public class ShutdownEventArgs : EventArgs
    {
        public BOOTSTRAPPER_SHUTDOWN_ACTION Action { get; set; }
    }

    public class CancellableEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class PackageEventArgs : EventArgs
    {
        public string PackageId { get; set; }
    }

    public class DetectRelatedBundleEventArgs : EventArgs
    {
        public string Version { get; set; }
    }

    public class DetectRelatedMsiPackageEventArgs : PackageEventArgs
    {
        public string Version { get; set; }
    }

    public class DetectPackageBeginEventArgs : PackageEventArgs
    {
    }

    public class DetectMsiFeatureEventArgs : PackageEventArgs
    {
        public string FeatureId { get; set; }
        public FeatureState State { get; set; }
    }

    public class DetectPackageCompleteEventArgs : PackageEventArgs
    {
        public PackageState State { get; set; }
    }

    public class DetectCompleteEventArgs : EventArgs
    {
    }

    public class PlanPackageBeginEventArgs : PackageEventArgs
    {
        public RequestState State { get; set; }
        public BOOTSTRAPPER_CACHE_TYPE CacheType { get; set; }
    }

    public class PlanMsiFeatureEventArgs : PackageEventArgs
    {
        public string FeatureId { get; set; }
        public FeatureState State { get; set; }
    }

    public class PlanCompleteEventArgs : EventArgs
    {
        public int Status { get; set; }
    }

    public class ApplyBeginEventArgs : CancellableEventArgs
    {
    }

    public class ProgressEventArgs : CancellableEventArgs
    {
    }

    public class CacheAcquireResolvingEventArgs : CancellableEventArgs
    {
    }

    public class CacheAcquireBeginEventArgs : CancellableEventArgs
    {
    }

    public class CacheAcquireProgressEventArgs : CancellableEventArgs
    {
    }

    public class CachePackageCompleteEventArgs : PackageEventArgs
    {
        public int Status { get; set; }
        public BOOTSTRAPPER_CACHEPACKAGECOMPLETE_ACTION Action { get; set; }
    }

    public class ExecutePackageBeginEventArgs : PackageEventArgs
    {
    }

    public class ExecuteProgressEventArgs : CancellableEventArgs
    {
        public int OverallPercentage { get; set; }
    }

    public class ExecuteFilesInUseEventArgs : EventArgs
    {
        public IList<string> Files { get; set; }
        public Result Result { get; set; }
    }

    public class ExecutePackageCompleteEventArgs : PackageEventArgs
    {
        public int Status { get; set; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public int UIHint { get; set; }
        public IList<string> Data { get; set; }
        public Result Result { get; set; }
    }

    public class ApplyCompleteEventArgs : EventArgs
    {
        public int Status { get; set; }
        public ApplyRestart Restart { get; set; }
    }
}
