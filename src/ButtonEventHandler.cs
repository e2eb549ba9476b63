/*
 * Declares the callback signature buttons invoke, passing one integer value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace RalveVio
{
	public delegate void ButtonEventHandler( int value );
}
