/*
 * Base class for game screens. Manager creates one by type and calls Initialize, then calls Update
 * and Draw each frame, with Draw inside an open sprite batch, and calls UnInitialize when the
 * screen is replaced. Each hook does nothing by default.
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
	public class Scene
	{
		public Scene()
		{
		}

		public virtual void Initialize()
		{
		}

		public virtual void UnInitialize()
		{
		}

		public virtual void Update( GameTime gameTime )
		{
		}

		public virtual void Draw()
		{
		}
	}
}
