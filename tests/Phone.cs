using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using RalveVio;

namespace Harukaze.Tests
{
	/// <summary>
	/// One Manager for the whole run, driven frame by frame on a thread of its own (its GL context
	/// lives there); touches go in through TouchPanel and keys through the keyboard state.
	/// </summary>
	public class Phone
	{
		const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
		readonly MethodInfo addEvent = typeof( TouchPanel ).GetMethod( "AddEvent", Hidden, new[] { typeof( int ), typeof( TouchLocationState ), typeof( Vector2 ) } );
		object platform;
		public Manager Game;
		public Type StartScene;
		public int FadeInFrames;

		public Phone()
		{
			new Thread( () => { foreach( var action in work.GetConsumingEnumerable() ) action(); } ) { IsBackground = true }.Start();
			On( () =>
			{
				Game = new Manager { IsFixedTimeStep = false, InactiveSleepTime = TimeSpan.Zero };
				platform = typeof( Game ).GetField( "Platform", Hidden ).GetValue( Game );
				Step();
				while( Manager.IsFade() )
				{
					Step();
					FadeInFrames++;
				}
				StartScene = Manager.GetScene().GetType();
			} );
		}

		public void On( Action action )
		{
			ExceptionDispatchInfo error = null;
			using( var done = new ManualResetEventSlim() )
			{
				work.Add( () =>
				{
					try { action(); } catch( Exception e ) { error = ExceptionDispatchInfo.Capture( e ); }
					done.Set();
				} );
				done.Wait();
			}
			error?.Throw();
		}

		public void Step( int frames = 1 )
		{
			for( int i = 0; i < frames; i++ )
				Game.RunOneFrame();
		}

		/// <summary>Enters a scene once any running fade has ended.</summary>
		public void Enter( Type scene )
		{
			while( Manager.IsFade() )
				Step();
			Manager.SetScene( scene );
			Step();
		}

		public Type SceneAfterFade()
		{
			Step();
			while( Manager.IsFade() )
				Step();
			return Manager.GetScene().GetType();
		}

		/// <summary>A finger down for one frame and up the next, at a point of the 360x640 screen.</summary>
		public void Tap( float x, float y )
		{
			var position = new Vector2( Manager.ScreenOffsetX + x * Manager.ScreenScale, Manager.ScreenOffsetY + y * Manager.ScreenScale );
			addEvent.Invoke( null, new object[] { 0, TouchLocationState.Pressed, position } );
			Step();
			addEvent.Invoke( null, new object[] { 0, TouchLocationState.Released, position } );
			Step();
		}

		public void Press( Keys key )
		{
			var keys = (List<Keys>)typeof( Keyboard ).GetField( "_keys", Hidden ).GetValue( null );
			keys.Add( key );
			Step();
			keys.Remove( key );
			Step();
		}

		/// <summary>Whether Exit was asked for since the last call.</summary>
		public bool Exited()
		{
			var field = platform.GetType().GetField( "_isExiting", Hidden );
			var exited = (int)field.GetValue( platform ) > 0;
			field.SetValue( platform, 0 );
			return exited;
		}

		public static void ClearConfig()
		{
			IsolatedStorageFile.GetUserStoreForApplication().DeleteFile( "config" );
			Config.Initialize( "config" );
		}
	}
}
