using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using com.minera.Mvvm.Services.Version;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.Utilities.Http;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using VocabularyServices;

// The desktop file SoftwareVersionChecker.cs, compiled into the tests, has "using System.Windows;"
// (WPF, absent on net10) but uses nothing from it; this empty namespace lets the using resolve.
namespace System.Windows
{
}

namespace Vokabel.Tests.Support
{
    /// <summary>
    /// One in-process stand-in of the vocabulary service for all tests: HttpServiceLocator keeps the
    /// locator's answer (the stand-in's own addresses) in a static field for the whole process.
    /// The program reaches it as its HTTP proxy, as the desktop program does through App.config.
    /// </summary>
    public static class ServiceTestHost
    {
        static readonly Lazy<VocabularyServer> SharedServer = new Lazy<VocabularyServer>(() =>
        {
            VocabularyServer server = new VocabularyServer(FindDataFolder());
            server.Start(0);
            return server;
        });

        public static VocabularyServer Server => SharedServer.Value;

        /// <summary>
        /// TestHost.Init plus what the service paths resolve; the caller's version is 1.0.0.0.
        /// </summary>
        public static TestSettingsResolver Init(IViewOpener viewOpener = null)
        {
            TestSettingsResolver resolver = TestHost.Init();
            IoC.Register(new MainSettings());
            IoC.Register(new SpeechSettings());
            IoC.Register(new SharedObjects());
            IoC.Register(viewOpener ?? new RecordingViewOpener());
            RegisterVersion(1, 0, 0, 0);
            UseProxy(Server.Port);
            return resolver;
        }

        public static void RegisterVersion(int major, int minor, int build, int revision)
        {
            IoC.Register(new ApplicationVersion { Major = major, Minor = minor, Build = build, Revision = revision });
        }

        /// <summary>
        /// Every HttpClient created afterwards sends its requests to this port as its proxy.
        /// </summary>
        public static void UseProxy(int port)
        {
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>
        /// Forgets the service addresses that HttpServiceLocator keeps for the process.
        /// </summary>
        public static void ResetLocatorCache()
        {
            typeof(HttpServiceLocator).GetField("FetchedData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// A port on which nothing listens any more: that of a started and stopped stand-in.
        /// </summary>
        public static int StoppedServerPort()
        {
            using (VocabularyServer server = new VocabularyServer(Server.DataFolder))
            {
                server.Start(0);
                return server.Port;
            }
        }

        /// <summary>
        /// Polls until the condition holds or the time is up; true when it holds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMilliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMilliseconds)
                {
                    return false;
                }

                Thread.Sleep(20);
            }

            return true;
        }

        /// <summary>
        /// The stand-in's source folder (settings.json and Books/), found above the test output.
        /// </summary>
        static string FindDataFolder()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string folder = Path.Combine(dir.FullName, "stubs", "VocabularyServices");
                if (File.Exists(Path.Combine(folder, "settings.json")))
                {
                    return folder;
                }
            }

            throw new DirectoryNotFoundException("stubs/VocabularyServices not found above " + AppContext.BaseDirectory);
        }
    }
}
