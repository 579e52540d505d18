/*
 * Declares the game's shared enumerations for mode and state steps, display options, sky phases,
 * storage request stages, language and screen transition states, all as plain value lists.
 */
using Particles2DPipelineSample;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;
using ParticleSettings;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Media;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Xna.Framework.Storage;

namespace selnero
{
	public enum iVib
	{
		PtnOff,
		PtnOne,
	}

	public enum iAlign
	{
		Center,
		Bottom,
	}

	public enum iAlignStyle
	{
		Left,
		Center,
		Right,
	}

	public enum iNaviViewStyle
	{
		Yoko,//振る方向に合わせて横
		Tate,//横のままで処理
	}

	/// <summary>
	/// Members take consecutive values from zero in declaration order, so inserting or reordering
	/// one shifts the number of every later member for any code that stores or compares them.
	/// </summary>
	public enum iMode
	{
		iOpening,
		iWait,

		i10GameInit,
		i11HitKey,

		i12CountDown3,
		i12CountDown2,
		i12CountDown1,
		i13RunInit,
		i13Run,

		i14Jump,
		i15Rote,

		i16SpaceInInit,
		i16SpaceIn,

		i17JetInit,
		i17JetNow,
		i17JetMissInit,
		i17JetMiss,

		i18DownFaceInit,
		i18DownFaceNow,
		i18DownFaceMissInit,
		i18DownFaceMiss,

		i19RoboInit,
		i19RoboMiss,
		i19RoboNow,

		i20RoboUpInit,
		i20RoboUp,
		i20RoboDwInit,
		i20RoboDw,

		i30Hantei,
		i30HanteiEnd,

		i50HumanMiss,
		i50HumanMissView,

		i72NextPush,

		i80GameEndInit,
		i80GameEnd,

		/// <summary>
		/// The number in a name does not set its value: i95EndScreen is declared before i90Ending
		/// and so has the smaller value.
		/// </summary>
		i95EndScreen,
		i90Ending,

		i99CloseCheck,

		i99WaitClose,
	}

	public enum ePlayerType
	{
		 Noplayer,
		 Human,
	}

	public enum enSky{
		 i01asayake,
		 i02asa,
		 i03hiru,
		 i04yuu,
		 i05yoru,
		 i06yonaka,
	}

	public enum eFlug
	{
		None,
		Try,
		Finish
	}

	public enum eRequest
	{
		/// <summary>
		/// iNone is zero, so an unset eRequest reads as iNone.
		/// </summary>
		iNone,

		iLoadMae,
		iLoad,
		iLoadBegin,
		iLoadComplete,
		iLoadCancel,

		iLoadCancelMsg,

		iSave,
		iSaveBegin,
		iSaveComplete,
		iSaveCancel,

		iSaveCancelMsg,

		iDelete,
		iDeleteBegin,
		iDeleteComplete,
		iDeleteCancel,
	}
	
	public enum eStateMain
	{

		/// <summary>
		/// The explicit zero makes iWait the default value of any unset eStateMain.
		/// </summary>
		iWait = 0,

		i00Init,

		i01GambleShotSet,
		i01Angle,

		i02PowerInit,
		i02Power,

		i03Shot,

		i04Check,

		i05CupIn,
		i06ScoreAddCupIn,

		i10Game1,

		i20Game2,
	
		i30Game3,

		i35SlotNow,
		i40GameLots,
	
		i50ScoreAddSlot,

		
		i99Next,

		eTitle,
	};

	public enum eStateSub
	{
		None,
		Wait,
		Ready,
	}

	/// <summary>
	/// Language index: JAP shows the untranslated text, ENG the English of CsLanguage.
	/// </summary>
	public enum iLang
	{
		/// <summary>
		/// JAP is 0, so a default iLang selects the untranslated text.
		/// </summary>
		JAP = 0,
		ENG = 1,
	}

	public enum ScreenState
	{
		TransitionOn,
		Active,
		TransitionOff,
		Hidden,
	}
}
