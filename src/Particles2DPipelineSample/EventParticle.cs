/*
 * Declares a callback type that takes a string tag and a 2D position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Particles2DPipelineSample
{
	public delegate void iEventParticle(String Tag, Vector2 Pos);
}
