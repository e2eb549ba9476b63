/*
 * Draws a scrolling background from one texture as two layers: a slow copy at scale 1.5 and a fast
 * copy at scale 3.0. Each layer is tiled twice so that its wrap does not show. Initialize must run
 * before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace RalveVio
{
	class Bg
	{
		private Texture2D texture;
		private Vector2 position1, position2;
		private float speed;

		public void Initialize( float speed )
		{
			var cm = Manager.GetContent();
			texture = cm.Load<Texture2D>( "image/bg_code" );

			this.speed = speed;
		}

		public void UnInitialize()
		{
			texture = null;
		}

		public void Update( GameTime gameTime )
		{
			// The slow layer wraps every 768 units and the fast one every 1536. For example, with
			// speed 4 the slow layer moves 2 per frame, so 768 becomes 770 and wraps to 2.
			position1.Y += speed * 0.5f;
			if( position1.Y > 768.0f )
				position1.Y -= 768.0f;

			position2.Y += speed;
			if( position2.Y > 1536.0f )
				position2.Y -= 1536.0f;
		}

		public void Draw()
		{
			var sb = Manager.GetSpriteBatch();

			var position = position1;
			sb.Draw( texture, position, null, new Color( 0.2f, 0.3f, 0.2f, 1 ), 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0.0f );
			// A second copy one period above fills the gap that the first copy leaves as it moves
			// down.
			position.Y -= 768.0f;
			sb.Draw( texture, position, null, new Color( 0.2f, 0.3f, 0.2f, 1 ), 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0.0f );

			position = position2;
			sb.Draw( texture, position, null, new Color( 0.2f, 0.3f, 0.2f, 1 ), 0, Vector2.Zero, 3.0f, SpriteEffects.None, 0.0f );
			position.Y -= 1536.0f;
			sb.Draw( texture, position, null, new Color( 0.2f, 0.3f, 0.2f, 1 ), 0, Vector2.Zero, 3.0f, SpriteEffects.None, 0.0f );
		}
	}
}
