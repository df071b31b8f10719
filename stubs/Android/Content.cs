// Stand-in for Mono.Android's Android.Content, Android.Net, Android.OS, Android.Provider, Android.Telephony and Android.Graphics.
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.Concurrent;
using System.Threading;
using Android.Content;
using Android.Net;
using Android.Telephony;

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";
        static readonly ConnectivityManager connectivity = new ConnectivityManager();
        static readonly List<(BroadcastReceiver, IntentFilter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();

        public object GetSystemService(string name) => name == ConnectivityService ? connectivity : null;
        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => receivers.Add((receiver, filter));
        public void UnregisterReceiver(BroadcastReceiver receiver) => receivers.RemoveAll(r => r.Item1 == receiver);

        public void SendBroadcast(Intent intent)
        {
            foreach (var (receiver, filter) in receivers.ToList())
            {
                if (filter.Action == intent.Action)
                {
                    receiver.OnReceive(this, intent);
                }
            }
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class Intent
    {
        readonly Dictionary<string, string[]> extras = new Dictionary<string, string[]>();
        public Intent(string action) => Action = action;
        public string Action { get; }

        public Intent PutExtra(string name, string[] value)
        {
            extras[name] = value;
            return this;
        }

        public string[] GetStringArrayExtra(string name) => extras.GetValueOrDefault(name);
    }

    public class IntentFilter
    {
        public IntentFilter(string action) => Action = action;
        public string Action { get; }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList
    {
        public Graphics.Color DefaultColor { get; private set; }
        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList { DefaultColor = color };
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;
        public static Color Black => new Color { A = 255 };
    }
}

namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1 }

    public class NetworkInfo
    {
        public bool IsConnected { get; set; }
        public ConnectivityType Type { get; set; }
    }

    public class ConnectivityManager
    {
        /// <summary>Connected Wifi until the host sets it to null for "no network".</summary>
        public NetworkInfo ActiveNetworkInfo { get; set; } = new NetworkInfo { IsConnected = true, Type = ConnectivityType.Wifi };
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.GetValueOrDefault(key) as string;
        public void PutInt(string key, int value) => values[key] = value;
        public int GetInt(string key) => values.GetValueOrDefault(key) as int? ?? 0;
    }

    /// <summary>
    /// The UI thread: Run makes the calling thread the UI thread and works off what the app posts back
    /// (await continuations) until no async void work of the app is pending.
    /// </summary>
    public class Looper : SynchronizationContext
    {
        public static Looper MainLooper { get; } = new Looper();
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int pending;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
        public override void OperationStarted() => Interlocked.Increment(ref pending);
        public override void OperationCompleted() => Interlocked.Decrement(ref pending);

        public void Run(Action action)
        {
            SynchronizationContext old = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
                while (pending > 0 || queue.Count > 0)
                {
                    if (!queue.TryTake(out var work, 30000))
                    {
                        throw new TimeoutException("The app's work did not finish.");
                    }
                    work.Item1(work.Item2);
                }
            }
            finally
            {
                SetSynchronizationContext(old);
            }
        }
    }
}

namespace Android.Provider
{
    public static class Telephony
    {
        public static class Sms
        {
            public static class Intents
            {
                /// <summary>The stand-in's SMS intent carries the message texts in its "pdus" extra.</summary>
                public static SmsMessage[] GetMessagesFromIntent(Intent intent) =>
                    intent.GetStringArrayExtra("pdus").Select(body => new SmsMessage(body)).ToArray();
            }
        }
    }
}

namespace Android.Telephony
{
    public class SmsMessage
    {
        internal SmsMessage(string body) => MessageBody = body;
        public string MessageBody { get; }
    }
}

namespace Android.Runtime
{
    // Only so that `using Android.Runtime;` compiles: the app calls nothing here.
    internal static class Namespace { }
}
