// Stand-in for the Android device, as there is no Android SDK, workload or device here: only the
// members that the Droid files call, and the launcher that starts the [Activity(MainLauncher = true)]
// class as Android would, with one main thread on which the app's continuations run.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Java.Lang
{
	public class Object
	{
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.Content
{
	public class Context
	{
		/// <summary>
		/// Shows a chooser as a share sheet would: its title, then the subject and the text it shares.
		/// </summary>
		public void StartActivity(Intent intent)
		{
			Console.WriteLine("share: " + intent.Extras[Intent.ExtraTitle]);
			Console.WriteLine("subject: " + intent.Target.Extras[Intent.ExtraSubject]);
			Console.WriteLine(intent.Target.Extras[Intent.ExtraText]);
		}
	}

	public class Intent
	{
		public const string ActionSend = "android.intent.action.SEND";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		internal const string ExtraTitle = "android.intent.extra.TITLE";

		internal readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
		internal Intent Target;

		public Intent(string action)
		{
		}

		public Intent SetType(string type)
		{
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			Extras[name] = value;
			return this;
		}

		public static Intent CreateChooser(Intent target, string title)
		{
			return new Intent("android.intent.action.CHOOSER") { Target = target }.PutExtra(ExtraTitle, title);
		}
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class Activity : Android.Content.Context
	{
		protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
		{
		}

		// What the host asks of the activity in place of a real screen: whether it still waits on
		// work, to draw itself, and a typed command.
		internal virtual bool Busy { get { return false; } }

		internal virtual void Draw()
		{
		}

		internal virtual void Input(string command)
		{
		}

		/// <summary>
		/// Starts the main launcher activity as Android would, then draws it each time the main thread
		/// is idle and hands it the next line of standard input; the end of input ends the program.
		/// </summary>
		static void Main()
		{
			var looper = new Looper();
			SynchronizationContext.SetSynchronizationContext(looper);
			var type = typeof(Activity).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			var activity = (Activity)Activator.CreateInstance(type);
			looper.Post(_ => activity.OnCreate(null), null);
			while (true)
			{
				looper.RunUntilIdle(() => activity.Busy);
				activity.Draw();
				var line = Console.ReadLine();
				if (line == null)
					return;
				looper.Post(_ => activity.Input(line.Trim()), null);
			}
		}
	}

	/// <summary>
	/// The main thread's queue: posted work runs there one at a time, in order.
	/// </summary>
	class Looper : SynchronizationContext
	{
		readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

		public override void Post(SendOrPostCallback callback, object state)
		{
			_queue.Add(() => callback(state));
		}

		/// <summary>
		/// Runs the queue until it is empty and busy() is false.
		/// </summary>
		public void RunUntilIdle(Func<bool> busy)
		{
			Action action;
			while (_queue.TryTake(out action, busy() ? 100 : 0) || busy())
				action?.Invoke();
		}
	}
}
