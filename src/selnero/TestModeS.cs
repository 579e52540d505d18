/*
 * Groups three boolean test-mode flags that can be set independently.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace selnero
{
	public struct TestModeS
	{
		public bool bCupBig;
		public bool ViewSafeArea;
		public bool bDebugView;

		/// <summary>
		/// new TestModeS() leaves every bool false, so eNothing has all flags off.
		/// </summary>
		public static readonly TestModeS eNothing = new TestModeS();
	}
}
