using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenviRenV2.Tests
{
    /// <summary>A clean engine, the shipped Assets folder and a fresh persistent folder for each test.</summary>
    public abstract class Fresh : IDisposable
    {
        protected readonly string persistent = Path.Combine(Path.GetTempPath(), "fenviren-test-" + Guid.NewGuid().ToString("N"));

        protected Fresh()
        {
            UnityHost.Reset();
            UnityHost.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), persistent);
            Edata.MainHash = null;
            Edata.checkDistance_cm = 0;
        }

        public virtual void Dispose()
        {
            UnityHost.Reset();
            try { Directory.Delete(persistent, true); } catch (IOException) { }
        }
    }
}
