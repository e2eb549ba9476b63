/*
 * A tappable sprite button. Update checks a new touch against a box centred on position, sized by
 * the source rectangle times scale, and calls the handler with the stored value. Draw renders the
 * source region centred on position with a pulsing opacity. Touches are ignored while the Manager
 * is fading or the button is disabled.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace RalveVio
{
	class Button
	{
		private Texture2D texture;
		/// <summary>
		/// The centre of the button in virtual-screen units, because Draw uses half the source size
		/// as its origin.
		/// </summary>
		protected Vector2 position;
		private Rectangle sourceRectangle;
		private float scale;
		private ButtonEventHandler eventHandler;
		private int eventValue;
		private int time;
		private float opacity;
		private bool flash;
		private bool enable;

		public Vector2 GetPosition()
		{
			return position;
		}

		public void SetPosition( Vector2 position )
		{
			this.position = position;
		}

		public void Initialize( string textureName, Rectangle sourceRectangle, float scale, ButtonEventHandler eventHandler, int eventValue, bool enable = true )
		{
			var cm = Manager.GetContent();
			texture = cm.Load<Texture2D>( textureName );
			this.sourceRectangle = sourceRectangle;
			this.scale = scale;
			this.eventHandler = eventHandler;
			this.eventValue = eventValue;
			this.enable = enable;
			time = 0;
			opacity = 1.0f;
			flash = false;
		}

		public void UnInitialize()
		{
		}

		public void Update( GameTime gameTime )
		{
			if( enable && !Manager.IsFade() && Input.GetTouchTrigger() )
			{
				var pos = Input.GetTouchPosition();
				// These are the half-extents of the hit box. For example, a 9x9 source at scale 8
				// gives 36, so a button at (36, 60) takes touches with X strictly between 0 and
				// 72.
				var w = sourceRectangle.Width * 0.5f * scale;
				var h = sourceRectangle.Height * 0.5f * scale;
				if( position.X - w < pos.X && pos.X < position.X + w )
				{
					if( position.Y - h < pos.Y && pos.Y < position.Y + h )
					{
						eventHandler( eventValue );
						flash = true;
					}
				}
			}

			++time;
			if( flash )
			{
				// After a hit, the opacity swings quickly, by one radian per frame, between 0 and
				// 1. Otherwise it breathes slowly between 0.5 and 1.
				opacity = 0.5f + (float)Math.Sin( (double)time * 1.0f ) * 0.5f;
			} else {
				opacity = 0.75f + (float)Math.Sin( (double)time * 0.05f ) * 0.25f;
			}
		}

		public void Draw()
		{
			var sb = Manager.GetSpriteBatch();
			var offset = new Vector2();
			offset.X = ( sourceRectangle.Right - sourceRectangle.Left ) * 0.5f;
			offset.Y = ( sourceRectangle.Bottom - sourceRectangle.Top ) * 0.5f;

			if( !enable )
			{
				opacity = 0.2f;
			}

			sb.Draw( texture, position, sourceRectangle, new Color( 1.0f, 1.0f, 1.0f, opacity ), 0, offset, scale, SpriteEffects.None, 0.0f );
		}
	}
}
