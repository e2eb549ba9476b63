/*
 * Shows eight entries in a two-column grid, drawing an entry's own image only when its PANTSn
 * setting is "1" and a placeholder otherwise. It plays looping music while open and stops it on
 * exit. The back button or the Back key returns to the title with a one-second fade.
 */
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
	class SceneDiary : Scene
	{
		private Texture2D [] texturePants;
		private Texture2D textureWhite;
		private Texture2D textureUI;
		private Button buttonBack;
		private SoundEffect seStart;
		private int time;
		private Song bgm;
		private SoundEffect seWind;
		private SoundEffectInstance seiWind;


		public override void Initialize()
		{
			var cm = Manager.GetContent();

			texturePants = new Texture2D[8];
			for( int i = 0; i < 8; i++ )
			{
				// Settings are read only here, so an entry that changes while this scene is open
				// shows the change only after the scene is entered again.
				if( Config.GetValue( "PANTS" + ( i + 1 ).ToString(), "0" ) == "1" )
				{
					texturePants[i] = cm.Load<Texture2D>( "image/pants_0" + ( i + 1 ).ToString() );
				} else {
					texturePants[i] = cm.Load<Texture2D>( "image/pants_00" );
				}
			}

			textureWhite = cm.Load<Texture2D>( "image/white" );
			textureUI = cm.Load<Texture2D>( "image/ui" );

			buttonBack = new Button();
			buttonBack.Initialize( "image/ui", new Rectangle( 0, 16, 9, 9 ), 8, new ButtonEventHandler( OnBack ), 0, true );
			buttonBack.SetPosition( new Vector2( 36, 60 ) );

			seStart = cm.Load<SoundEffect>( "sound/select" );

			bgm = cm.Load<Song>( "sound/bgm" );
			MediaPlayer.IsRepeating = true;
			MediaPlayer.Play( bgm );

			time = 0;
		}

		public override void UnInitialize()
		{
			buttonBack.UnInitialize();
			MediaPlayer.Stop();
		}

		public override void Update( GameTime gameTime )
		{
			// The check is skipped during a fade so the sound plays once; Manager.Fade would
			// ignore a second request anyway.
			if( !Manager.IsFade() && Input.GetKeyTrigger( Keys.Back ) )
			{
				seStart.Play();
				Manager.Fade( typeof( SceneTitle ), 1.0f );
			}

			buttonBack.Update( gameTime );

			++time;
		}

		public override void Draw()
		{
			var sb = Manager.GetSpriteBatch();

			sb.Draw( textureWhite, new Rectangle( 0, 0, Manager.ScreenWidth, Manager.ScreenHeight ), new Color( 251, 221, 221 ) );
			sb.Draw( textureUI, new Vector2( 64, 24 ), new Rectangle( 2, 8, 30, 8 ), Color.White, 0, Vector2.Zero, 8.0f, SpriteEffects.None, 0.0f );

			buttonBack.Draw();

			for( int iPants = 0; iPants < 8; iPants++ )
			{
				var position = new Vector2();
				// Entry i goes to column i%2 and row i/2. For example, i=5 gives X=100+160=260 and
				// Y=192+2*128=448.
				position.X = 100 + iPants % 2 * 160;
				position.Y = 192 + iPants / 2 * 128;
				// The origin at the bottom centre of the 32x16 region places each position at the
				// entry's lower middle after the 4x scale.
				sb.Draw( texturePants[iPants], position, new Rectangle( 0, 0, 32, 16 ), Color.White, 0, new Vector2( 16, 16 ), 4.0f, SpriteEffects.None, 0.0f );
			}

		}

		public void OnBack( int value )
		{
			seStart.Play();
			Manager.Fade( typeof( SceneTitle ), 1.0f );
		}
	}
}
