/*
 * Each test runs on the game's thread through Phone.On. One Phone, and so one Manager and one
 * Config store, serves the whole class, so state one test leaves behind reaches the next. Tests
 * enter a scene, feed it taps, keys and frames, then check the scene reached after the fade or the
 * values in Config.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RalveVio;
using Xunit;

namespace Harukaze.Tests
{
	public class GameTests : IClassFixture<Phone>
	{
		readonly Phone phone;

		public GameTests( Phone phone )
		{
			this.phone = phone;
		}

		[Fact]
		public void StartsOnTheTitleAfterTheFadeIn()
		{
			Assert.Equal( typeof( SceneTitle ), phone.StartScene );
			Assert.InRange( phone.FadeInFrames, 29, 31 );
		}

		[Fact]
		public void StartButtonLeadsToTheGameAndTapsBesideItDoNothing()
		{
			phone.On( () =>
			{
				phone.Enter( typeof( SceneTitle ) );
				// None of these three taps may start a fade; only the tap at (144, 544) does.
				phone.Tap( 300, 300 );
				phone.Tap( 272, 544 );
				phone.Tap( 144, 512 );
				Assert.False( Manager.IsFade() );
				phone.Tap( 144, 544 );
				// The finger is up again: the last touch stays where it was.
				Assert.Equal( new Point( 144, 544 ), Input.GetTouchPosition() );
				Assert.Equal( typeof( SceneGame ), phone.SceneAfterFade() );
			} );
		}

		[Fact]
		public void DiaryButtonLeadsToTheDiary()
		{
			phone.On( () =>
			{
				phone.Enter( typeof( SceneTitle ) );
				phone.Tap( 144, 608 );
				Assert.Equal( typeof( SceneDiary ), phone.SceneAfterFade() );
			} );
		}

		[Fact]
		public void TappingTooFastGetsCaughtAndUnlocksNothing()
		{
			phone.On( () =>
			{
				Phone.ClearConfig();
				phone.Enter( typeof( SceneGame ) );
				// Each pass is three frames: two from Tap and one from Step.
				for( int i = 0; i < 20; i++ )
				{
					phone.Tap( 180, 320 );
					phone.Step();
				}
				phone.Step( 200 );
				Assert.Equal( typeof( SceneTitle ), phone.SceneAfterFade() );
				// Ids 0 through 8 must all stay unset after the rushed run.
				for( int id = 0; id <= 8; id++ )
					Assert.Null( Config.GetValue( "PANTS" + id, null ) );
			} );
		}

		[Fact]
		public void GradualWindUnlocksTheItemOfTheDay()
		{
			phone.On( () =>
			{
				Config.SetValue( "SEED", "12345" );
				phone.Enter( typeof( SceneGame ) );
				// The game's own wind rules, followed here to space the taps.
				float wind = 0.0f, limit = 0.0f;
				int frames = 0;
				// Each pass covers two frames, the length of a Tap or Step(2). From wind 0 and
				// limit 0, 0 + 5 < 9, so the first pass taps: wind becomes 4.95, then 4.9005, and
				// limit about 0.049. The next check, 4.85 + 5 < 9.05, fails, so that pass only
				// steps. frames counts passes, capped at 3000.
				while( wind <= 65.0f && frames++ < 3000 )
				{
					var tap = wind * 0.99f + 5.0f < limit + 9.0f;
					if( tap )
						phone.Tap( 180, 320 );
					else
						phone.Step( 2 );
					for( int i = 0; i < 2; i++ )
					{
						if( tap && i == 0 )
							wind += 5.0f;
						wind = Math.Min( wind * 0.99f, 69.0f );
						limit += ( wind - limit ) * 0.005f;
					}
				}
				phone.Step( 400 );
				Assert.Equal( typeof( SceneResult ), phone.SceneAfterFade() );
				var pick = new Random( 12345 + DateTime.Today.Month * 35 + DateTime.Today.Day ).Next( 0, 100 );
				// The id is 1 plus the count of bounds at or below pick; pick 57 passes 20, 40 and
				// 55, giving id 4.
				var id = 1 + Array.FindAll( new[] { 20, 40, 55, 70, 80, 90, 99 }, bound => pick >= bound ).Length;
				Assert.Equal( "1", Config.GetValue( "PANTS" + id, null ) );
			} );
		}

		[Fact]
		public void ResultReturnsToTheTitleOnATap()
		{
			phone.On( () =>
			{
				phone.Enter( typeof( SceneResult ) );
				phone.Tap( 180, 320 );
				Assert.Equal( typeof( SceneTitle ), phone.SceneAfterFade() );
			} );
		}

		[Fact]
		public void DiaryShowsOnlyTheCollectedItemsAndGoesBack()
		{
			phone.On( () =>
			{
				Phone.ClearConfig();
				Config.SetValue( "PANTS3", "1" );
				phone.Enter( typeof( SceneDiary ) );
				var field = typeof( SceneDiary ).GetField( "texturePants", BindingFlags.NonPublic | BindingFlags.Instance );
				var textures = (Texture2D[])field.GetValue( Manager.GetScene() );
				// Only slot 2, which is PANTS3, shows its own image; the rest show pants_00.
				for( int i = 0; i < 8; i++ )
					Assert.Equal( i == 2 ? "image/pants_03" : "image/pants_00", textures[i].Name );
				phone.Tap( 36, 60 );
				Assert.Equal( typeof( SceneTitle ), phone.SceneAfterFade() );
			} );
		}

		[Fact]
		public void BackKeyReturnsToTheTitleAndThereEndsTheGame()
		{
			phone.On( () =>
			{
				foreach( var scene in new[] { typeof( SceneGame ), typeof( SceneDiary ), typeof( SceneResult ) } )
				{
					phone.Enter( scene );
					phone.Press( Keys.Back );
					Assert.Equal( typeof( SceneTitle ), phone.SceneAfterFade() );
				}
				// Exited clears the flag it reads, so Escape must raise it again for the last
				// check.
				Assert.False( phone.Exited() );
				phone.Press( Keys.Back );
				Assert.True( phone.Exited() );
				phone.Press( Keys.Escape );
				Assert.True( phone.Exited() );
			} );
		}

		[Fact]
		public void ConfigKeepsValuesAcrossReadsAndFallsBackToTheDefault()
		{
			phone.On( () =>
			{
				Config.SetValue( "VOLUME", "7" );
				// Reloading the store checks that the value survives a fresh read.
				Config.Initialize( "config" );
				Assert.Equal( "7", Config.GetValue( "VOLUME", "0" ) );
				Assert.Equal( "0", Config.GetValue( "MISSING", "0" ) );
			} );
		}
	}
}
