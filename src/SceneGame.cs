/*
 * Runs the play scene, where each tap adds to a decaying wind value and a slower-following limit
 * tracks it. The gap between them measures how suddenly the player is blowing. Update feeds that
 * gap into a frame-counted state machine. It either calms back to idle, ends with a slap and a
 * fade to the title, or runs a flash sequence that hands the chosen pants id to SceneResult. Wind
 * also drives both looped wind sounds, the score digits and the character frame chosen in Draw.
 * Initialize picks the pants from a seed stored in Config and shifted by the date.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace RalveVio
{
	class SceneGame : Scene
	{
		// テクスチャ
		Texture2D[] textureChar;
		Texture2D textureCharQ;
		Texture2D textureCharE;
		Texture2D textureHand;
		Texture2D textureWhite;
		Texture2D texturePants;
		Texture2D textureUI;
		Texture2D textureFan;
		// 音
		SoundEffect seStart;
		SoundEffect seWind;
		/// <summary>
		/// Looped instances started silent in Initialize; Update sets their volume from wind every
		/// frame, and the first one's pitch as well.
		/// </summary>
		SoundEffectInstance seiWind;
		SoundEffect seWind2;
		SoundEffectInstance seiWind2;
		SoundEffect seHit;
		SoundEffect seQuestion;
		SoundEffect seExclamation;
		SoundEffect seFlash;
		Song bgm;
		// スコア
		Score score;
		// 風
		int time;
		int touchCount;
		/// <summary>
		/// Wind decays each frame and is clamped to 0..69; limit follows it slowly, so wind minus
		/// limit shows how far recent tapping runs ahead.
		/// </summary>
		float wind;
		float limit;
		float fanAngle;
		// 状態
		int state;
		int stateCount;
		/// <summary>
		/// Phase of the pulsing prompt, advanced by limit + 1 each frame so it pulses faster as
		/// limit rises.
		/// </summary>
		float touchUiCount;
		// パンツ
		int pantsid;

		public override void Initialize()
		{
			ContentManager content = Manager.GetContent();

			textureChar = new Texture2D[7];
			textureChar[0] = content.Load<Texture2D>("image/char_back_01");
			textureChar[1] = content.Load<Texture2D>("image/char_back_02");
			textureChar[2] = content.Load<Texture2D>("image/char_back_03");
			textureChar[3] = content.Load<Texture2D>("image/char_back_04");
			textureChar[4] = content.Load<Texture2D>("image/char_back_05");
			textureChar[5] = content.Load<Texture2D>("image/char_back_06");
			textureChar[6] = content.Load<Texture2D>("image/char_back_07");
			textureCharQ = content.Load<Texture2D>("image/char_back_q");
			textureCharE = content.Load<Texture2D>("image/char_back_e");
			textureHand = content.Load<Texture2D>("image/char_hand");
			textureWhite = content.Load<Texture2D>("image/white");

			// A fresh random seed is only the fallback; once SEED is stored in Config, the stored
			// value is reused and written back.
			string seed = new Random(Environment.TickCount).Next().ToString();
			int randamSeed = int.Parse(Config.GetValue("SEED", seed));
			Config.SetValue("SEED", randamSeed.ToString());
			// Adding month * 35 + day keeps the draw fixed for a given day and stored seed; for
			// example March 14 adds 3 * 35 + 14 = 119.
			randamSeed += DateTime.Today.Month * 35 + DateTime.Today.Day;
			int rand = new Random(randamSeed).Next(0, 100);
			// Maps rand 0..99 to ids 1 to 8 with weights of 20, 20, 15, 15, 10, 10, 9 and 1
			// percent; for example rand 57 is under 70 and gives id 4.
			if (rand < 20) {
				pantsid = 1;
			} else if (rand < 40) {
				pantsid = 2;
			} else if (rand < 55) {
				pantsid = 3;
			} else if (rand < 70) {
				pantsid = 4;
			} else if (rand < 80) {
				pantsid = 5;
			} else if (rand < 90) {
				pantsid = 6;
			} else if (rand < 99) {
				pantsid = 7;
			} else {
				pantsid = 8;
			}
			texturePants = content.Load<Texture2D>("image/pants_0" + pantsid);
			
			textureFan = content.Load<Texture2D>("image/fan");
			textureUI = content.Load<Texture2D>("image/ui");
			seStart = content.Load<SoundEffect>("sound/select");
			seWind = content.Load<SoundEffect>("sound/wind1");
			seiWind = seWind.CreateInstance();
			seiWind.Volume = 0.0f;
			seiWind.Pitch = 0.5f;
			seiWind.IsLooped = true;
			seiWind.Play();
			seWind2 = content.Load<SoundEffect>("sound/wind2");
			seiWind2 = seWind2.CreateInstance();
			seiWind2.Volume = 0.0f;
			seiWind2.IsLooped = true;
			seiWind2.Play();
			seHit = content.Load<SoundEffect>("sound/slap");
			seQuestion = content.Load<SoundEffect>("sound/question");
			seExclamation = content.Load<SoundEffect>("sound/exclamation");
			seFlash = content.Load<SoundEffect>("sound/sceneswitch");
            score = new Score();
            score.Initialize();
			touchCount = 0;
			wind = 0.0f;
			limit = 0.0f;
			state = 0;
			stateCount = 0;
			touchUiCount = 0;

			bgm = content.Load<Song>("sound/bgm");
			MediaPlayer.IsRepeating = true;
			MediaPlayer.Play(bgm);
		}

		public override void UnInitialize()
		{
			MediaPlayer.Stop();
			seiWind.Stop();
			seiWind2.Stop();
			seiWind.Dispose();
			seiWind2.Dispose();
            score.UnInitialize();
		}

		public override void Update(GameTime gameTime)
		{
			// Back returns to the title only when no fade is running, so repeated presses don't
			// restart it.
			if (!Manager.IsFade() && Input.GetKeyTrigger(Keys.Back))
			{
				seStart.Play();
				Manager.Fade(typeof(SceneTitle), 1.0f);
			}

			if (Input.GetTouchPress())
			{
				// The fan tilts to -90 degrees while held and -45 otherwise, converted to radians
				// for SpriteBatch.
				fanAngle = -90.0f * (float)Math.PI / 180.0f;
			}
			else
			{
				fanAngle = -45.0f * (float)Math.PI / 180.0f;
			}

			if (Input.GetTouchTrigger())
			{
				// Each new tap adds 5; with the 0.99 decay a single tap falls to about 1.8 after
				// 100 frames.
				wind += 5.0f;
			}
			else
			{
				touchCount = 0;
			}
			wind *= 0.99f;
			if (wind < 0.0f) {
				wind = 0.0f;
			}
			// The cap of 69 sits only a few points above the 65 threshold for the immediate
			// sequence.
			if (wind > 69.0f) {
				wind = 69.0f;
			}
			// limit moves 0.5% of the gap each frame; with wind 30 and limit 10 it rises to 10.1,
			// so quick bursts open a gap that slowly closes.
			limit += (wind - limit) * 0.005f;
			switch (state) {
			case 0:
				// The gap test comes first, so a sudden burst enters state 1; only wind that
				// passes 65 while staying within 10 of limit jumps straight to state 4.
				if (limit + 10.0f < wind) {
					// ？
					state = 1;
					stateCount = 0;
					seQuestion.Play();
				} else if (wind > 65.0f) {
					// 即効
					state = 4;
					stateCount = 0;
					// Stops both wind loops and the music before the first flash of the 4 to 6
					// sequence.
					seiWind.Stop();
					seiWind2.Stop();
					MediaPlayer.Stop();
					seFlash.Play();
					Manager.SetFlash(1.0f);
				}
				break;
			case 1:
				// A gap over 15 escalates, a gap over 10 keeps the question state alive by
				// resetting its timer, and otherwise 121 quiet frames drop back to idle.
				if (limit + 15.0f < wind) {
					// ！
					state = 2;
					stateCount = 0;
					seExclamation.Play();
				} else if (limit + 10.0f < wind) {
					// ？
					stateCount = 0;
				} else if (wind > 65.0f) {
					// 即効
					state = 4;
					stateCount = 0;
					seiWind.Stop();
					seiWind2.Stop();
					MediaPlayer.Stop();
					seFlash.Play();
					Manager.SetFlash(1.0f);
				} else {
					stateCount++;
					if (stateCount > 120) {
						state = 0;
						stateCount = 0;
					}
				}
				break;
			case 2:
				stateCount++;
				// After 61 frames of exclamation the slap plays, the screen swings and all sound
				// stops.
				if (stateCount > 60) {
					state = 3;
					stateCount = 0;
					seiWind.Stop();
					seiWind2.Stop();
					seHit.Play();
					Manager.SetSwing(32.0f);
					MediaPlayer.Stop();
				}
				break;
			case 3:
				stateCount++;
				if (stateCount > 120) {
					Manager.Fade(typeof(SceneTitle), 2.0f);
				}
				break;
			case 4:
				stateCount++;
				// States 4, 5 and 6 each last 61 frames and each step flashes again; Draw shows a
				// fixed character frame for each.
				if (stateCount > 60) {
					state = 5;
					stateCount = 0;
					seFlash.Play();
					Manager.SetFlash(1.0f);
				}
				break;
			case 5:
				stateCount++;
				if (stateCount > 60) {
					state = 6;
					stateCount = 0;
					seFlash.Play();
					Manager.SetFlash(1.0f);
				}
				break;
			case 6:
				stateCount++;
				if (stateCount > 60) {
					state = 7;
					stateCount = 0;
					seHit.Play();
					Manager.SetSwing(32.0f);
				}
				break;
			case 7:
				stateCount++;
				if (stateCount > 120) {
					// The id is set before the fade because SceneResult loads its texture from
					// this static id in Initialize.
					SceneResult.SetPantsId(pantsid);
					Manager.Fade(typeof(SceneResult), 2.0f);
				}
				break;
			}
			time++;
			// Volume reaches its cap of 1 at a wind of about 66.7 and pitch reaches 1 at 62.5; the
			// second loop keeps its default pitch.
			float volume = wind * 0.015f;
			if (volume > 1.0f) {
				volume = 1.0f;
			}
			float pitch = 0.5f + wind * 0.008f;
			if (pitch > 1.0f) {
				pitch = 1.0f;
			}
			seiWind.Volume = volume;
			seiWind.Pitch = pitch;
			seiWind2.Volume = volume;
			touchUiCount += limit + 1.0f;

			// The score shows the current wind, truncated to an integer.
			score.set((int)wind);
            score.Update(gameTime);
		}

		public override void Draw()
		{
			SpriteBatch spriteBatch = Manager.GetSpriteBatch();
			// The pants go first so the character frame drawn next lies over them.
			spriteBatch.Draw(texturePants, new Rectangle(64, 352, 128, 128), Color.White);
			int windStep = (int)(wind / 10.0f);
			if (windStep > 4) {
				windStep = 4;
			}
			// Cycles three frames, 7 frames each, shifted up by windStep and clamped at 0; wind 25
			// gives frames 0, 1, 2, while wind 40 or more gives 2, 3, 4.
			int idxChar = time / 7 % 3 - 2 + windStep;
			if (idxChar < 0) {
				idxChar = 0;
			}
			if (state == 4) {
				spriteBatch.Draw(textureChar[4], new Rectangle(-128, 0, 512, 512), Color.White);
			} else if (state == 5) {
				spriteBatch.Draw(textureChar[5], new Rectangle(-128, 0, 512, 512), Color.White);
			} else if (state == 6) {
				spriteBatch.Draw(textureChar[6], new Rectangle(-128, 0, 512, 512), Color.White);
			} else {
				spriteBatch.Draw(textureChar[idxChar], new Rectangle(-128, 0, 512, 512), Color.White);
			}
			if (state == 1 || state == 5) {
				spriteBatch.Draw(textureCharQ, new Rectangle(-128, 0, 512, 512), Color.White);
			} else if (state == 2 || state == 6) {
				spriteBatch.Draw(textureCharE, new Rectangle(-128, 0, 512, 512), Color.White);
			}
			if (state == 0) {
				// Alpha swings between 0.5 and 1 with the sine of the prompt phase.
				float alpha = (float)Math.Sin(touchUiCount * 0.02f) * 0.25f + 0.75f;
				spriteBatch.Draw(textureUI, new Rectangle(104, 538, 256, 64), new Rectangle(0, 24, 32, 8), new Color(Color.White, alpha));
			}
			// Rotates the 8 by 16 fan source about (3, 10) and scales it 16 times.
			spriteBatch.Draw(textureFan, new Vector2(384, 528), new Rectangle(0, 0, 8, 16), Color.White, fanAngle, new Vector2(3, 10), 16.0f, SpriteEffects.None, 0.0f);
			if (state == 3 || state == 7) {
				// The hand and a pink band below it appear only in the two slap states, 3 and 7.
				spriteBatch.Draw(textureHand, new Rectangle(-64, 0, 512, 512), Color.White);
				spriteBatch.Draw(textureWhite, new Rectangle(-64, 512, 512, 512), new Color(251, 221, 221));
			}
			score.Draw();
		}
		
		/// <summary>
		/// Matches the ButtonEventHandler signature and plays the select sound.
		/// </summary>
		public void OnStart(int level)
		{
			seStart.Play();
		}
	}
}
