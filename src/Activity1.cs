/*
 * Starts the game on Android. The launcher activity builds the Manager game, shows the View that
 * the game provides as a service, and then starts the game loop.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Microsoft.Xna.Framework;

namespace RalveVio
{
	[Activity (Label = "はるかぜ", MainLauncher = true, Icon = "@drawable/icon", AlwaysRetainTaskState = true, LaunchMode = Android.Content.PM.LaunchMode.SingleInstance, ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape, ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
	public class Activity1 : AndroidGameActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			var g = new Manager ();
			// The game's View is placed on screen before Run starts the loop.
			SetContentView( (View)g.Services.GetService( typeof( View ) ) );

			g.Run ();
		}
	}
}
