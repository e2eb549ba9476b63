// Stand-in for the Android host: the types and namespaces that src/Activity1.cs and
// src/Harukaze/Resource.designer.cs use, with only the members they call. Main does what
// Android does at launch: it creates the activity marked MainLauncher and calls its OnCreate.
using System;
using System.Linq;
using System.Reflection;

namespace Android.App
{
	[AttributeUsage( AttributeTargets.Class )]
	public class ActivityAttribute : Attribute
	{
		public string Label;
		public bool MainLauncher;
		public string Icon;
		public bool AlwaysRetainTaskState;
		public Android.Content.PM.LaunchMode LaunchMode;
		public Android.Content.PM.ScreenOrientation ScreenOrientation;
		public Android.Content.PM.ConfigChanges ConfigurationChanges;
	}

	public class Activity
	{
		protected virtual void OnCreate( Android.OS.Bundle savedInstanceState )
		{
		}

		public virtual void SetContentView( Android.Views.View view )
		{
		}

		static void Main()
		{
			var type = typeof( Activity ).Assembly.GetTypes().First( t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true );
			var activity = (Activity)Activator.CreateInstance( type );
			activity.OnCreate( null );
		}
	}
}

namespace Android.Content { }

namespace Android.Content.PM
{
	public enum LaunchMode { SingleInstance }

	public enum ScreenOrientation { SensorLandscape }

	[Flags]
	public enum ConfigChanges { Keyboard = 1, KeyboardHidden = 2, Orientation = 4 }
}

namespace Android.OS
{
	public class Bundle { }
}

namespace Android.Views
{
	public class View { }
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Widget { }

// Stand-in for XNA's sign-in services, gone from MonoGame; the files only import the namespace.
namespace Microsoft.Xna.Framework.GamerServices { }
