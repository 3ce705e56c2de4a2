using System;
using System.Collections.Generic;
using System.IO;
using ApneaStaticTrainer.Model;
using ApneaStaticTrainer.Properties;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

// The tests share the Save folder, the sound player and the default messenger.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ApneaStaticTrainer.Tests
{
    internal static class TestFolder
    {
        /// <summary>
        /// Empties the program's Save folder and points the release feed at a file that does not
        /// exist, so that no service started by a test reaches out of this machine. Off Windows,
        /// the sounds go to the null device of stubs/asound.conf.
        /// </summary>
        public static void Reset()
        {
            foreach (string file in Directory.GetFiles(GeneralParameters.InitialFilesPath))
            {
                File.Delete(file);
            }
            Settings.Default["RssLocation"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "no-feed.xml");
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "asound.conf"));
            }
        }
    }

    /// <summary>
    /// Records what is sent through the default messenger instead of delivering it.
    /// </summary>
    internal class RecordingMessenger : Messenger
    {
        public List<object> Sent { get; } = new List<object>();

        public override void Send<TMessage>(TMessage message)
        {
            Sent.Add(message);
        }
    }
}
