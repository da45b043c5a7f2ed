/*
 * Holds compile-time constants for layers, scenes, sorting layers and tags, so code can use names
 * instead of raw numbers and strings. Layers gives each layer's index and a matching single-bit
 * mask, Scenes gives scene numbers, SortingLayers gives integer values, and Tags gives tag
 * strings. Being const, every value is copied into the calling code when that code is compiled, so
 * a change here takes effect only after the code that uses it is rebuilt.
 */
namespace UnityConstants
{
	/// <summary>
	/// Layer indices come first and masks after them. Every index from 0 to 31 except 3, 6 and 7
	/// has a name, and each XMask equals 1 shifted left by X's index.
	/// </summary>
	public static class Layers
	{
		public const int Default = 0;
		public const int TransparentFX = 1;
		public const int Ignore_Raycast = 2;
		/// <summary>
		/// Index 3 has no constant, so the indices jump from 2 to 4 here.
		/// </summary>
		public const int Water = 4;
		public const int UI = 5;
		/// <summary>
		/// Indices 6 and 7 are also unnamed, so the list jumps from 5 to 8.
		/// </summary>
		public const int Background = 8;
		public const int SceneObjects = 9;
		public const int SpecialBall = 10;
		public const int Invader = 11;
		public const int Ball = 12;
		public const int Flipper = 13;
		public const int Terrain = 14;
		public const int Laser = 15;
		public const int Bomb = 16;
		public const int ExtraFlipper = 17;
		public const int SecondFloor = 18;
		public const int Invincible = 19;
		public const int Grid = 20;
		public const int SecondFloorBall = 21;
		public const int Energy = 22;
		public const int Bumper = 23;
		public const int HigherFloor = 24;
		public const int Ramp = 25;
		public const int HigherFloorAvoid = 26;
		public const int Death = 27;
		public const int PreDeath = 28;
		public const int Entering = 29;
		public const int BallHit = 30;
		public const int Obstacle = 31;
		/// <summary>
		/// Masks start here. DefaultMask is 1 &lt;&lt; 0 = 1, and BombMask is 1 &lt;&lt; 16 =
		/// 65536. Combine masks with | to cover several layers in one value.
		/// </summary>
		public const int DefaultMask = 1;
		public const int TransparentFXMask = 2;
		public const int Ignore_RaycastMask = 4;
		public const int WaterMask = 16;
		public const int UIMask = 32;
		public const int BackgroundMask = 256;
		public const int SceneObjectsMask = 512;
		public const int SpecialBallMask = 1024;
		public const int InvaderMask = 2048;
		public const int BallMask = 4096;
		public const int FlipperMask = 8192;
		public const int TerrainMask = 16384;
		public const int LaserMask = 32768;
		public const int BombMask = 65536;
		public const int ExtraFlipperMask = 131072;
		public const int SecondFloorMask = 262144;
		public const int InvincibleMask = 524288;
		public const int GridMask = 1048576;
		public const int SecondFloorBallMask = 2097152;
		public const int EnergyMask = 4194304;
		public const int BumperMask = 8388608;
		public const int HigherFloorMask = 16777216;
		public const int RampMask = 33554432;
		public const int HigherFloorAvoidMask = 67108864;
		public const int DeathMask = 134217728;
		public const int PreDeathMask = 268435456;
		public const int EnteringMask = 536870912;
		public const int BallHitMask = 1073741824;
		/// <summary>
		/// Layer 31 sets the sign bit, so 1 &lt;&lt; 31 reads as int.MinValue, -2147483648. It is
		/// still a valid single-bit mask, and it combines with the others like any of them.
		/// </summary>
		public const int ObstacleMask = -2147483648;
    }
    /// <summary>
    /// List of all the Scenes.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Scene numbers run 0, 1, 2 in the listed order.
        /// </summary>
        public const int SplashScreen = 0;
        public const int SplashArt = 1;
        public const int PinballCadetBoard = 2;
    }
    /// <summary>
	/// List of all the Sorting Layers.
	/// </summary>
	public static class SortingLayers
	{
		/// <summary>
		/// The values do not rise in declaration order. Default is 0, while its neighbours are
		/// large positive or negative numbers, so the numbers alone give no ranking.
		/// </summary>
		public const int Background = 739898901;
		public const int BackgroundElements = 1067014489;
		public const int Cabin = -551122963;
		public const int DefaultMinus1 = 752577287;
		public const int Default = 0;
		public const int DefaultPlus1 = 371007927;
		public const int TrailLayer = -1228808539;
		public const int BoardElements = -565792089;
		public const int SecondFloor = 1142005703;
		public const int Ball = -1464200533;
		public const int BoardInternalUI = -356320125;
		public const int BoardInternalUIPlus = -635433391;
		public const int UI = -997179095;
		public const int UIPlus1 = -1012976787;
	}
	/// <summary>
	/// List of all the Tags.
	/// </summary>
	public static class Tags
	{
		/// <summary>
		/// Each tag string equals its constant's name, casing included. Most game tags are upper
		/// case, but Bullet, Blob, FxTemporaire, tack and Chapter are not, so copy them exactly.
		/// </summary>
		public const string Untagged = "Untagged";
		public const string Respawn = "Respawn";
		public const string Finish = "Finish";
		public const string EditorOnly = "EditorOnly";
		public const string MainCamera = "MainCamera";
		public const string Player = "Player";
		public const string GameController = "GameController";
		public const string BALL = "BALL";
		public const string DEADZONE = "DEADZONE";
		public const string RECYCLEBALLZONE = "RECYCLEBALLZONE";
		public const string STAR = "STAR";
		public const string BUMPER = "BUMPER";
		public const string TARGET = "TARGET";
		public const string FLIPPER = "FLIPPER";
		public const string BOARD = "BOARD";
		public const string PEG = "PEG";
		public const string HEAD = "HEAD";
		public const string BOUNDARY = "BOUNDARY";
		public const string ENEMYPROJECTILE = "ENEMYPROJECTILE";
		public const string DESTRUCTIBLE = "DESTRUCTIBLE";
		public const string INDESTRUCTIBLE = "INDESTRUCTIBLE";
		public const string INVINCIBLE = "INVINCIBLE";
		public const string HALO = "HALO";
		public const string SHADOW = "SHADOW";
		public const string BASE = "BASE";
		public const string BASEGAMEOVER = "BASEGAMEOVER";
		public const string KAMIKAZE = "KAMIKAZE";
		public const string FLIPPERBOX = "FLIPPERBOX";
		public const string CURRENCY = "CURRENCY";
		public const string ORBIT = "ORBIT";
		public const string BLACKHOLE = "BLACKHOLE";
		public const string ENERGY = "ENERGY";
		public const string Bullet = "Bullet";
		public const string SONICBALL = "SONICBALL";
		public const string BOMB = "BOMB";
		public const string LASER = "LASER";
		public const string Blob = "Blob";
		public const string FxTemporaire = "FxTemporaire";
		public const string tack = "tack";
		public const string Chapter = "Chapter";
    }
}
