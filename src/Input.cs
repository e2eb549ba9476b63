/*
 * Samples touch and keyboard once per frame into static state, so any code in that frame can ask
 * about press, trigger (newly down) or release (newly up). Trigger and release work by comparing
 * this frame's state with the last one. Only the first touch point counts, and Update must run
 * once per frame before the queries.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace RalveVio
{
	class Input
	{
		// InputTouch
		private static bool touchState, touchStateOld;
		private static Point touchPosition;

		// InputKeyboard
		private static KeyboardState keyboardState, keyboardStateOld;

		public static void Initialize()
		{ 
		}

		public void UnInitialize()
		{
		}

		public static void Update()
		{
			// InputTouch
			var tc = TouchPanel.GetState();
			// When no touch is reported, the state and position stay as they were on the last
			// frame.
			touchStateOld = touchState;
			if( tc.Count != 0 )
			{
				if( tc[0].State == TouchLocationState.Pressed || tc[0].State == TouchLocationState.Moved )
				{
					touchPosition.X = (int)tc[0].Position.X;
					touchPosition.Y = (int)tc[0].Position.Y;
					// Converts from back buffer pixels to the 360x640 virtual screen, once for
					// each new position.
					touchPosition.X = (int)( ( touchPosition.X - Manager.ScreenOffsetX ) / Manager.ScreenScale );
					touchPosition.Y = (int)( ( touchPosition.Y - Manager.ScreenOffsetY ) / Manager.ScreenScale );
					touchState = true;
				} else {
					// Released and other touch states clear the press but keep the last position.
					touchState = false;
				}
			}

			// InputKeyboard
			keyboardStateOld = keyboardState;
			keyboardState = Keyboard.GetState();
		}

		public static bool GetTouchPress()
		{
			return touchState;
		}

		public static bool GetTouchTrigger()
		{
			// Returns true only on the frame the touch starts. For example, false then true gives
			// a trigger, while true then true does not.
			if( !touchStateOld && touchState )
				return true;
			return false;
		}

		public static bool GetTouchRelease()
		{
			if( touchStateOld && !touchState )
				return true;
			return false;
		}

		public static Point GetTouchPosition()
		{
			return touchPosition;
		}

		public static bool GetKeyPress( Keys key )
		{
			return keyboardState.IsKeyDown( key );
		}

		public static bool GetKeyTrigger( Keys key )
		{
			if( keyboardStateOld.IsKeyUp( key ) && keyboardState.IsKeyDown( key ) )
				return true;
			return false;
		}

		public static bool GetKeyRelease( Keys key )
		{
			if( keyboardStateOld.IsKeyDown( key ) && keyboardState.IsKeyUp( key ) )
				return true;
			return false;
		}
	}
}
