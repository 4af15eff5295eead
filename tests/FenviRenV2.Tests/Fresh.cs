using System;
using System.IO;
using System.Reflection;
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
            Loading.globalType = 0;
            Loading.softWareType = 1;
            FenviRenV2.Engine.SceneManager.mainscene_loaded = false;
            FenviRenV2.Engine.TreatManager.IsLogin = false;
            MainScene._Instance = null;
            // A new process reads the game settings from the last checks again.
            GameParam.NeedUpdate_SimultaneousVision = GameParam.NeedUpdate_FusionVision = GameParam.NeedUpdate_Stereopsis = GameParam.NeedUpdate_Visual = true;
            // The settings cache belongs to the persistent folder it was read from, as in a new process.
            var app = typeof(FenviRenV2.Engine.ApplicationManager);
            app.GetField("settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Collections.Generic.Dictionary<string, string>());
            app.GetField("readSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // So does the cache of Lua components (its objects were destroyed with the engine's).
            ((System.Collections.IDictionary)typeof(FenviRenV2.Engine.ComponentManager).GetField("compontents", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            EyeTrackerDevice.Detach();
            BVEyeTracer.ctx = new BVEyeTracer.TracerCtx();
        }

        /// <summary>A loopback port where nothing listens.</summary>
        protected static int ClosedPort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public virtual void Dispose()
        {
            UnityHost.Reset();
            try { Directory.Delete(persistent, true); } catch (IOException) { }
        }
    }
}
