/// <summary>
/// Holds prefab path strings for environment tiles as constants under EnvPrefabs, all rooted at
/// Env. Start tiles live under Env/Start and city tiles under Env/NewYork, with bridges, tunnel and
/// underpass pieces in subfolders; park tiles live under Env/Park. Names pair a theme prefix with a
/// tile kind, with Start and End variants for pieces that span several tiles and gate tiles for
/// moving between city and park. Park_Underpass_Section holds the same string as
/// New_York_Underpass_Section, so both name one path. Being const, each value is copied into the
/// code that uses it at compile time.
/// </summary>
public static class ResourcePaths
{
	public static class EnvPrefabs
	{
		public const string New_York_StartTile = "Env/Start/BMX_Tile_Start";
		public const string New_York_StartTileFirst = "Env/Start/BMX_Tile_Start_First";
		public const string New_York_Straight1 = "Env/NewYork/BMX_Tile_Straight";
		public const string New_York_Straight2 = "Env/NewYork/BMX_Tile_Straight_2";
		public const string New_York_Straight3 = "Env/NewYork/BMX_Tile_Straight_3";
		public const string New_York_Straight1_For_Glider = "Env/NewYork/BMX_Tile_Straight_1_For_Glider";
		public const string New_York_Straight2_For_Glider = "Env/NewYork/BMX_Tile_Straight_2_For_Glider";
		public const string New_York_Straight3_For_Glider = "Env/NewYork/BMX_Tile_Straight_3_For_Glider";
		public const string New_York_StraightCross = "Env/NewYork/BMX_Tile_Crossroad";
		public const string New_York_Bridge = "Env/NewYork/Bridges/BMX_Tile_Bridge";
		public const string New_York_Bridge_Left = "Env/NewYork/Bridges/BMX_Tile_Bridge_1_Lane_Left";
		public const string New_York_Bridge_Middle = "Env/NewYork/Bridges/BMX_Tile_Bridge_1_Lane_Middle";
		public const string New_York_Bridge_Right = "Env/NewYork/Bridges/BMX_Tile_Bridge_1_Lane_Right";
		public const string New_York_Bridge_Double = "Env/NewYork/Bridges/BMX_Tile_Bridge_2_Lanes";
		public const string New_York_Hill1 = "Env/NewYork/BMX_Tile_Hill";
		public const string New_York_MegaRamp1 = "Env/NewYork/BMX_Tile_Ramp";
		public const string New_York_MegaRampStart1 = "Env/NewYork/BMX_Tile_Ramp_Start";
		public const string New_York_HalfPipe1 = "Env/NewYork/BMX_Tile_Halfpipe";
		public const string New_York_HalfPipeEnd1 = "Env/NewYork/BMX_Tile_HalfpipeEnd";
		public const string New_York_Tunnel_Start = "Env/NewYork/Tunnel/BMX_Tile_Tunnel_Start_1";
		public const string New_York_Tunnel_Section = "Env/NewYork/Tunnel/BMX_Tile_Tunnel_1";
		public const string New_York_Drawbridge = "Env/NewYork/Bridges/BMX_Tile_Drawbridge";
		public const string New_York_RoadBridge = "Env/NewYork/Bridges/BMX_Tile_Roadbridge";
		public const string New_York_Broken_Bridge = "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge";
		public const string New_York_Broken_Bridge_Left = "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge_Left";
		public const string New_York_Broken_Bridge_Right = "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge_Right";
		public const string New_York_Broken_Bridge_Center = "Env/NewYork/Bridges/BMX_Tile_Broke_Bridge_Center";
		public const string New_York_Park_Gate = "Env/NewYork/BMX_Tile_City2Park";
		public const string New_York_Park_Gate_Grass = "Env/NewYork/BMX_Tile_City2Park_Grass";
		public const string New_York_Bridge_Start = "Env/NewYork/Bridges/BMX_Tile_Roadbridge_City2Bridge";
		public const string New_York_Bridge_End = "Env/NewYork/Bridges/BMX_Tile_Roadbridge_Bridge2City";
		public const string New_York_Underpass_Start = "Env/NewYork/Underpass/BMX_Tile_Underpass_City_Start";
		public const string New_York_Underpass_End = "Env/NewYork/Underpass/BMX_Tile_Underpass_City_End";
		public const string New_York_Underpass_Section = "Env/NewYork/Underpass/BMX_Tile_Underpass";
		public const string Park_Straight_1 = "Env/Park/Park_Grass";
		public const string Park_Straight_1_Bridge = "Env/Park/Park_Grass_Bridge";
		public const string Park_Straight_2 = "Env/Park/Park_Pavement";
		public const string Park_Straight_2_Bridge = "Env/Park/Park_Pavement_Bridge";
		public const string Park_Lake_Start = "Env/Park/Park_Lake_Start";
		public const string Park_Lake_Straight = "Env/Park/Park_Lake_Straight";
		public const string Park_Lake_End = "Env/Park/Park_Lake_End";
		public const string Park_Tunnel_Start = "Env/Park/Tunnel/BMX_Tile_Park_Tunnel_Start";
		public const string Park_Park_Gate = "Env/Park/BMX_Tile_Park2City";
		public const string Park_Park_Gate_Grass = "Env/Park/BMX_Tile_Park_Grass_2_City";
		public const string Park_Underpass_Start = "Env/Park/Underpass/BMX_Tile_Underpass_Park_Start";
		public const string Park_Underpass_End = "Env/Park/Underpass/BMX_Tile_Underpass_Park_End";
		public const string Park_Underpass_Section = "Env/NewYork/Underpass/BMX_Tile_Underpass";
		public const string Grass_To_Pavement = "Env/Park/BMX_Tile_ParkGrass_2_ParkPavement";
		public const string Pavement_To_Grass = "Env/Park/BMX_Tile_ParkPavement_2_ParkGrass";
	}

}
