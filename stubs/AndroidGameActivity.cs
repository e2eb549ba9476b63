// Stand-in for MonoGame's Android activity: on the phone it feeds the screen's touches to
// TouchPanel, which DesktopGL never does. Here the mouse is the finger: while the left button is
// held, a touch at the mouse position goes in each frame (Pressed, then Moved), and Released when
// it is let go.
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
		// Once the game's view is shown, touches reach the running game.
		public override void SetContentView( Android.Views.View view )
		{
			var game = (Game)typeof( Game ).GetProperty( "Instance", BindingFlags.Static | BindingFlags.NonPublic ).GetValue( null );
			game.Components.Add( new Finger( game ) );
		}

		class Finger : GameComponent
		{
			static readonly MethodInfo addEvent = typeof( TouchPanel ).GetMethod( "AddEvent", BindingFlags.Static | BindingFlags.NonPublic, new[] { typeof( int ), typeof( TouchLocationState ), typeof( Vector2 ) } );
			bool down;

			public Finger( Game game ) : base( game )
			{
			}

			public override void Update( GameTime gameTime )
			{
				var mouse = Mouse.GetState();
				if( mouse.LeftButton == ButtonState.Pressed )
				{
					addEvent.Invoke( null, new object[] { 0, down ? TouchLocationState.Moved : TouchLocationState.Pressed, new Vector2( mouse.X, mouse.Y ) } );
					down = true;
				} else if( down ) {
					addEvent.Invoke( null, new object[] { 0, TouchLocationState.Released, new Vector2( mouse.X, mouse.Y ) } );
					down = false;
				}
			}
		}
	}
}
