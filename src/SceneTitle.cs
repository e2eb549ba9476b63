/*
 * Shows the title screen with a looping front-view character, blinking eyes, the title image and
 * two buttons cut from the ui sheet. Each button calls back into this scene, which plays the
 * select sound and fades to SceneGame or SceneDiary. The frame counter time drives both
 * animations. The music and a wind loop start in Initialize and stop in UnInitialize.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace RalveVio
{
	class SceneTitle : Scene
	{
		// テクスチャ
		Texture2D[] textureChar;
		Texture2D[] textureEye;
		Texture2D textureTitle;
		// 音
		SoundEffect seStart;
		// UI
		Button buttonStart;
		Button buttonDiary;
		// タイマー
		int time;
		// 音楽
		Song bgm;
		// 風
		SoundEffect seWind;
		SoundEffectInstance seiWind;

		public override void Initialize()
		{
			ContentManager content = Manager.GetContent();

			// Frame 02 appears twice so Draw's four-frame cycle plays a ping-pong loop.
			textureChar = new Texture2D[4];
			textureChar[0] = content.Load<Texture2D>("image/char_front_01");
			textureChar[1] = content.Load<Texture2D>("image/char_front_02");
			textureChar[2] = content.Load<Texture2D>("image/char_front_03");
			textureChar[3] = content.Load<Texture2D>("image/char_front_02");
			textureEye = new Texture2D[3];
			textureEye[0] = content.Load<Texture2D>("image/eye_01");
			textureEye[1] = content.Load<Texture2D>("image/eye_02");
			textureEye[2] = content.Load<Texture2D>("image/eye_03");
			textureTitle = content.Load<Texture2D>("image/title");
			seStart = content.Load<SoundEffect>("sound/select");

			buttonStart = new Button();
			// Start and Diary take rows 0 and 8 of the ui sheet; this scene updates and draws them
			// each frame and disposes of them in UnInitialize.
			buttonStart.Initialize("image/ui", new Rectangle(0, 0, 32, 8), 8, OnStart, 0, true);
			buttonStart.SetPosition(new Vector2(144, 544));
			buttonDiary = new Button();
			buttonDiary.Initialize("image/ui", new Rectangle(0, 8, 32, 8), 8, OnDiary, 0, true);
			buttonDiary.SetPosition(new Vector2(144, 608));

			bgm = content.Load<Song>("sound/bgm");
			MediaPlayer.IsRepeating = true;
			MediaPlayer.Play(bgm);
			
			seWind = content.Load<SoundEffect>("sound/wind0");
			seiWind = seWind.CreateInstance();
			seiWind.IsLooped = true;
			seiWind.Play();

			time = 0;
		}

		public override void UnInitialize()
		{
			buttonStart.UnInitialize();
			buttonDiary.UnInitialize();
			MediaPlayer.Stop();
			seiWind.Stop();
			seiWind.Dispose();
		}

		public override void Update(GameTime gameTime)
		{
			buttonStart.Update(gameTime);
			buttonDiary.Update(gameTime);
			time++;
		}

		public override void Draw()
		{
			SpriteBatch spriteBatch = Manager.GetSpriteBatch();
			// Advances the body frame every 20 frames through the four-entry cycle.
			int idxChar = (time / 20) % 4;
			spriteBatch.Draw(textureChar[idxChar], new Rectangle(-128, 0, 512, 512), Color.White);
			// In each 220-frame cycle the eyes stay open for frames 0 to 195, use frame 1 for 196
			// and 197, frame 2 for 198 to 217, and frame 1 again for 218 and 219.
			int blinkTime = time % 220;
			int idxEye;
			if (blinkTime > 217) {
				idxEye = 1;
			} else if (blinkTime > 197) {
				idxEye = 2;
			} else if (blinkTime > 195) {
				idxEye = 1;
			} else {
				idxEye = 0;
			}
			spriteBatch.Draw(textureEye[idxEye], new Rectangle(16, 128, 192, 64), Color.White);
			spriteBatch.Draw(textureTitle, new Rectangle(0, 256, 512, 512), Color.White);
			buttonStart.Draw();
			buttonDiary.Draw();
		}
		
		/// <summary>
		/// Both callbacks ignore the value and differ only in the scene they fade to.
		/// </summary>
		public void OnStart(int value)
		{
			seStart.Play();
			Manager.Fade(typeof(SceneGame), 1.0f);
		}

		public void OnDiary(int value)
		{
			seStart.Play();
			Manager.Fade(typeof(SceneDiary), 1.0f);
		}
	}
}
