// Stand-in for the Android host: starts MainActivity the way Android would and turns typed lines into
// taps, text, touches and SMS, printing the screen after each.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using RestAssured.Droid;

public class Host
{
    readonly Instrumentation instrumentation = new Instrumentation();
    public MainActivity Activity { get; } = new MainActivity();

    public Host()
    {
        Looper.MainLooper.Run(() =>
        {
            instrumentation.CallActivityOnCreate(Activity, null);
            instrumentation.CallActivityOnResume(Activity);
        });
    }

    public static void Main()
    {
        var host = new Host();
        Console.WriteLine(host.Screen() + Environment.NewLine);
        for (string line; (line = Console.ReadLine()) != null && line != "quit";)
        {
            Console.WriteLine(host.Do(line) + Environment.NewLine);
        }
        host.Do("quit");
    }

    /// <summary>Carries out one line, waits for the app's work, and gives the screen or what was wrong.</summary>
    public string Do(string line)
    {
        string[] words = line.Split(' ', 3);
        string rest = line.Substring(words[0].Length).Trim();
        string error = null;
        Looper.MainLooper.Run(() => error = Run(words, rest));
        return error ?? Screen();
    }

    string Run(string[] words, string rest)
    {
        View view = words.Length > 1 ? Find(words[1]) : null;
        switch (words[0])
        {
            case "type" when view is TextView text:
                text.Text = words.Length > 2 ? words[2] : "";
                return null;
            case "touch" when view != null:
                view.DispatchTouchEvent(new MotionEvent(float.Parse(words[2])));
                return null;
            case "tap":
                // A tap on a view with no click handler goes to the nearest parent that has one.
                view = Find(rest) ?? Shown(Activity.ContentView).OfType<TextView>().FirstOrDefault(t => t.Text == rest);
                if (view == null)
                {
                    return "no view shown as " + rest;
                }
                while (view != null && !view.PerformClick())
                {
                    view = view.Parent;
                }
                return null;
            case "sms":
                // On a device only the system sends SMS_RECEIVED, and its "pdus" extra holds raw
                // PDU byte arrays. Here the broadcast is sent from the activity with the plain
                // message text as the pdus.
                Activity.SendBroadcast(new Intent("android.provider.Telephony.SMS_RECEIVED").PutExtra("pdus", new[] { rest }));
                return null;
            case "network":
                var connectivity = (ConnectivityManager)Activity.GetSystemService(Context.ConnectivityService);
                // ActiveNetworkInfo is read-only in Android. This stub lets it be set, and null
                // stands for no connection.
                connectivity.ActiveNetworkInfo = rest == "off" ? null : new NetworkInfo { IsConnected = true, Type = ConnectivityType.Wifi };
                return null;
            case "quit":
                instrumentation.CallActivityOnPause(Activity);
                instrumentation.CallActivityOnDestroy(Activity);
                return null;
            case "type":
            case "touch":
                return "unknown id " + (words.Length > 1 ? words[1] : "");
            default:
                return "unknown command " + words[0] + "; commands: type <id> <text>, tap <id or text>, touch <id> <x>, sms <text>, network off|on, quit";
        }
    }

    View Find(string idName)
    {
        var field = typeof(Resource.Id).GetField(idName);
        return field == null ? null : Activity.FindViewById((int)field.GetValue(null));
    }

    static IEnumerable<View> Shown(View view)
    {
        if (view.Visibility != ViewStates.Visible)
        {
            yield break;
        }
        yield return view;
        foreach (View child in (view as ViewGroup)?.Children ?? new List<View>())
        {
            foreach (View shown in Shown(child))
            {
                yield return shown;
            }
        }
    }

    /// <summary>Each shown view with its id and text, table rows, stars and loaded image URLs, a line each.</summary>
    public string Screen()
    {
        var lines = new List<string>();
        foreach (View view in Shown(Activity.ContentView).Where(v => !(v.Parent is TableRow)))
        {
            string id = typeof(Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == view.Id)?.Name;
            string text = view switch
            {
                TableRow row => "row: " + string.Join(" | ", row.Children.OfType<TextView>().Select(t => t.Text)),
                RatingBar bar => $"{bar.Progress}/{bar.NumStars} stars",
                ImageViewAsync image => image.Url,
                TextView t => t.Text,
                _ => null
            };
            if (id != null || text != null)
            {
                lines.Add(id == null ? text : text == null ? id : id + ": " + text);
            }
        }
        return string.Join(Environment.NewLine, lines);
    }
}
