/*
 * Shows the result screen, where the pants id passed in by SceneGame through the static setter
 * picks the texture. That texture is drawn enlarged on a pink background while a wind loop plays.
 * Initialize also records in Config that this id has been seen, and a tap or Back returns to the
 * title.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace RalveVio
{
	class SceneResult : Scene
	{
		// テクスチャ
		Texture2D texturePants;
		Texture2D textureWhite;
		// 音
		SoundEffect seStart;
		int time;
		Song bgm;
		SoundEffect seWind;
		SoundEffectInstance seiWind;
		// パンツ
		static int pantsid;

		public override void Initialize()
		{
			ContentManager content = Manager.GetContent();

			texturePants = content.Load<Texture2D>("image/pants_0" + pantsid);
			textureWhite = content.Load<Texture2D>("image/white");

			Config.SetValue("PANTS" + pantsid, "1");

			seStart = content.Load<SoundEffect>("sound/select");
			
			seWind = content.Load<SoundEffect>("sound/wind0");
			seiWind = seWind.CreateInstance();
			seiWind.IsLooped = true;
			seiWind.Play();

			time = 0;
		}

		public override void UnInitialize()
		{
			seiWind.Stop();
			seiWind.Dispose();
		}

		public override void Update(GameTime gameTime)
		{
			// Input is ignored during a fade, so the title transition is requested once.
			if (!Manager.IsFade())
			{
				if (Input.GetTouchTrigger() || Input.GetKeyTrigger(Keys.Back))
				{
					seStart.Play();
					Manager.Fade(typeof(SceneTitle), 1.0f);
				}
			}

			time++;
		}

		public override void Draw()
		{
			SpriteBatch spriteBatch = Manager.GetSpriteBatch();
			spriteBatch.Draw(textureWhite, new Rectangle(0, 0, Manager.ScreenWidth, Manager.ScreenHeight), new Color(251, 221, 221));
			// Centers the pants on (180, 320) using origin (16, 16) and scales them by 4.
			spriteBatch.Draw(texturePants, new Vector2(180, 320), null, Color.White, 0.0f, new Vector2(16, 16), 4.0f, SpriteEffects.None, 0.0f);
		}

		public static void SetPantsId(int pantsid)
		{
			SceneResult.pantsid = pantsid;
		}
	}
}
