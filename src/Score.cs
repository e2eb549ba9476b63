/*
 * Draws an integer as eight digits cut from a strip texture of ten equal glyphs. The ones digit
 * sits at the stored position and each higher digit half a glyph width further left, with leading
 * zeros.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace RalveVio
{
    class Score
    {
		// テクスチャ
        Texture2D texture;
		// 座標
		Vector2 position;
		// スコア
		int score;

		// 初期化
        public void Initialize()
		{
			ContentManager content = Manager.GetContent();
			
			texture = content.Load<Texture2D>("image/number_digi");
			position.X = 100.0f;
			position.Y = 10.0f;
			score = 0;
		}
        
		// 終了
        public void UnInitialize()
        {
        }

		// 更新
        public void Update(GameTime gameTime)
        {
        }

		// 描画
        public void Draw()
        {
			SpriteBatch spriteBatch = Manager.GetSpriteBatch();
			int tmpscore = score;
			// For example 42 shows 2 at x 100, 4 half a glyph to its left, then six zeros.
			for (int i=0;i<8;i++) {
				int num = tmpscore % 10;
				tmpscore = tmpscore / 10;
				
				Rectangle sourceRectangle = new Rectangle(texture.Width * num / 10, 0, texture.Width / 10, texture.Height);
				Vector2 position;
				position.X = this.position.X - texture.Width * i * 0.5f / 10.0f;
				position.Y = this.position.Y;
				
				spriteBatch.Draw(texture, position, sourceRectangle, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.0f);
			}
        }

		// ポイント加算
		public void add(int score)
		{
			this.score += score;
		}

		// ポイント設定
		public void set(int score)
		{
			// Replaces the value, whereas add accumulates.
			this.score = score;
		}
    }
}
