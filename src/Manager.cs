/*
 * Runs the game loop and holds the shared sprite batch, content manager, current scene and
 * screen-wide effects, which scenes and widgets reach through static members. Each frame it
 * updates input and the scene, then advances the flash, shake, music fade and scene fade. Drawing
 * scales the 360x640 virtual screen into a centred viewport and overlays the fade and flash with a
 * white texture. Scene changes go through Fade, which fades to white, swaps the scene at full
 * white, and fades back in.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RalveVio
{
	public class Manager : Microsoft.Xna.Framework.Game
	{
		public const int ScreenWidth = 360;
		public const int ScreenHeight = 640;
		/// <summary>
		/// Pixels per virtual unit and the margins around the virtual screen; Input also uses these
		/// to map touches back.
		/// </summary>
		public static float ScreenScale;
		public static float ScreenOffsetX;
		public static float ScreenOffsetY;

		static GraphicsDeviceManager graphics;
		static SpriteBatch spriteBatch;
		static Scene scene;
		static ContentManager content;
		static Viewport viewport;
		static float flash;
		static float swingTime;
		static float swingSize;
		enum FadeState { None, FadeIn, FadeOut }
		static FadeState fadeState;
		static float fadeAlpha;
		static float fadeTime;
		static Texture2D fadeTexture;
		static Type fadeNextScene;
		static bool fadeBgm;
		static float fadeBgmVolume;

		public Manager()
		{
			graphics = new GraphicsDeviceManager( this );
			graphics.IsFullScreen = true;
			graphics.SupportedOrientations = DisplayOrientation.Portrait;

			// The scale is the smaller of the two fits, and the leftover space is split evenly
			// into margins. For example, a back buffer height of 1280 and width of 720 give 3.56
			// and 1.125, so the scale is 1.125, the X margin is (1280-405)/2=437.5 and the Y
			// margin is 0.
			float h = (float)graphics.PreferredBackBufferHeight / ScreenWidth;
			float w = (float)graphics.PreferredBackBufferWidth / ScreenHeight;
			ScreenScale = Math.Min( h, w );
			ScreenOffsetX = ( graphics.PreferredBackBufferHeight - ScreenWidth * ScreenScale ) * 0.5f;
			ScreenOffsetY = ( graphics.PreferredBackBufferWidth - ScreenHeight * ScreenScale ) * 0.5f;
			viewport.X = (int)ScreenOffsetX;
			viewport.Y = (int)ScreenOffsetY;
			viewport.Width = (int)( ScreenWidth * ScreenScale );
			viewport.Height = (int)( ScreenHeight * ScreenScale );

			Content.RootDirectory = "Content";
			content = Content;
		}

		protected override void Initialize()
		{
			IsMouseVisible = true;

			Input.Initialize();
			flash = 0.0f;
			swingTime = 0.0f;
			swingSize = 0.0f;
			// The game starts fully white and fades in over about 30 frames.
			fadeState = FadeState.FadeIn;
			fadeAlpha = 1.0f;
			fadeTime = 0.5f;
			fadeTexture = content.Load<Texture2D>( "image/white" );
			fadeNextScene = null;

			Config.Initialize( "config" );

			// The first scene is set after Config is loaded, because scenes read settings in their
			// Initialize.
			SetScene( typeof( SceneTitle ) );

			base.Initialize();
		}

		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch( GraphicsDevice );
		}

		protected override void UnloadContent()
		{
		}

		protected override void Update( GameTime gameTime )
		{
			if( Input.GetKeyTrigger( Keys.Escape ) )
			{
				Exit();
			}
			if( Input.GetKeyTrigger( Keys.Back ) )
				if( scene is SceneTitle )
				{
					Exit();
				}

			Input.Update();
			scene.Update( gameTime );

			// The flash and shake shrink by 3% per frame. For example, a flash of 1 falls below
			// the 0.01 draw cutoff after about 152 frames.
			flash *= 0.97f;

			swingTime += 1.5f;
			swingSize *= 0.97f;

			if( fadeBgm )
			{
				// The music fade lowers the volume by 1/120 per frame, so it reaches zero after
				// 120 frames.
				fadeBgmVolume -= 1.0f / 120.0f;
				if( fadeBgmVolume < 0.0f )
				{
					fadeBgmVolume = 0.0f;
					fadeBgm = false;
					MediaPlayer.Volume = 0.0f;
				}else
				{
					MediaPlayer.Volume = fadeBgmVolume;
				}
			}

			if( fadeState == FadeState.FadeOut )
			{
				// The fade alpha moves by 1/(60*fadeTime) per frame. For example, a fadeTime of
				// 1.0 takes 60 frames to reach white; then the next scene is set and the same
				// speed fades back in.
				fadeAlpha += 1.0f / 60.0f / fadeTime;
				if( fadeAlpha > 1.0f )
				{
					fadeAlpha = 1.0f;
					fadeState = FadeState.FadeIn;
					if( fadeNextScene != null )
					{
						SetScene( fadeNextScene );
					}
				}
				MediaPlayer.Volume = 1.0f - fadeAlpha;
			} else if( fadeState == FadeState.FadeIn )
			{
				fadeAlpha -= 1.0f / 60.0f / fadeTime;
				if( fadeAlpha < 0.0f )
				{
					fadeAlpha = 0.0f;
					fadeState = FadeState.None;
				}
				MediaPlayer.Volume = 1.0f - fadeAlpha;
			}

			base.Update( gameTime );
		}

		protected override void Draw( GameTime gameTime )
		{
			GraphicsDevice.Viewport = viewport;
			GraphicsDevice.Clear( new Color( 0.0f, 0.0f, 0.0f, 1.0f ) );

			var matrix = Matrix.CreateScale( ScreenScale );
			float swing = (float)Math.Sin( swingTime ) * swingSize;
			// The translation is applied after scaling, so the swing is in back buffer pixels.
			matrix *= Matrix.CreateTranslation( swing, 0.0f, 0.0f );

			// シーン
			spriteBatch.Begin( SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, matrix );
			scene.Draw();
			spriteBatch.End();

			// フェード
			if( fadeState != FadeState.None )
			{
				// The overlays use the scale without the shake, so they stay still.
				spriteBatch.Begin( SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, Matrix.CreateScale( ScreenScale ) );
				var rect = new Rectangle( 0, 0, ScreenWidth, ScreenHeight );
				var color = new Color( 1.0f, 1.0f, 1.0f, fadeAlpha );
				spriteBatch.Draw( fadeTexture, rect, color );
				spriteBatch.End();
			}

			// フラッシュ
			if( flash > 0.01f )
			{
				spriteBatch.Begin( SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, Matrix.CreateScale( ScreenScale ) );
				var rect = new Rectangle( 0, 0, ScreenWidth, ScreenHeight );
				var color = new Color( 1.0f, 1.0f, 1.0f, flash );
				spriteBatch.Draw( fadeTexture, rect, color );
				spriteBatch.End();
			}

			base.Draw( gameTime );
		}

		public static void SetScene( Type sceneType )
		{
			if( scene != null )
			{
				scene.UnInitialize();
			}
			// The type must derive from Scene and have a public parameterless constructor.
			scene = (Scene)Activator.CreateInstance( sceneType );
			scene.Initialize();
		}

		public static Scene GetScene()
		{
			return scene;
		}

		public static void SetFlash( float flash )
		{
			Manager.flash = flash;
		}

		public static void SetSwing( float swing )
		{
			Manager.swingSize = swing;
			Manager.swingTime = 0;
		}

		public static void FadeBgm()
		{
			fadeBgmVolume = 1.0f;
			fadeBgm = true;
		}

		public static void Fade( Type sceneType, float Time )
		{
			// While a fade is already running, this call does nothing, so repeated taps start only
			// one scene change.
			if( fadeState != FadeState.None )
			{
				return;
			}

			fadeState = FadeState.FadeOut;
			fadeAlpha = 0.0f;
			fadeTime = Time;
			fadeNextScene = sceneType;

		}

		public static bool IsFade()
		{
			if( fadeState == FadeState.None )
				return false;
			return true;
		}

		public static GraphicsDevice GetGraphicsDevice()
		{
			return graphics.GraphicsDevice;
		}

		public static SpriteBatch GetSpriteBatch()
		{
			return spriteBatch;
		}

		public static ContentManager GetContent()
		{
			return content;
		}

	}
}
