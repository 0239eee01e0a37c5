/*
 * Declares the named value sets used across the game: breakable objects, collectables,
 * confirmation dialogs and their options, directions, consumables, game types, level modes, item
 * types, jump sounds, languages, menu states and unlocks. These types hold only named values.
 */
using UnityEngine;

public enum BreakableTypes{
	Barrel,
	Crate,
	Plank,
	Skeleton,
	Crob,
	Saw,
	Tree
}

public enum Collectables{
	RedDiamond,
	GreenDiamond,
	BlueDiamond
}

public enum ConfirmDiags{
	Quit,
	ResetGame,
	ResetSettings
}

public enum Direction{
	Left,
	Right
}

public enum ConfirmOptions{
	QuitGame,
	ResetLevels,
	ResetAll,
	Chancel,
	Confirm,
	DontShow,
	ResetSettings,
	BuyUnlock,
	BuyConsumable
}

public enum Consumables{
	Keys,
	Lives,
	Nothing
}

public enum GameTypes{
	Level,
	Endless
}

public enum ItemType{
	Coin,
	BigCoin,
	Treasure,
	Magnet,
	Live,
	Key,
	Diamond
}

public enum JumpSounds{
	None,
	JumpPad,
	PlayerJump,
	SpringBoard
}

public enum Languages{
	English,
	German,
	/// <summary>
	/// France is set to 3, so no member has the value 2, and a stored 2 cast to this type matches
	/// no name.
	/// </summary>
	France=3
}

public enum LevelMode{
	Day,
	Night,
	Evening,
	Elements,
	Space
}

public enum MenuStates{
	Main,
	Win,
	Diamond,
	Settings,
	Unlock,
	Treasures,
	TempA,
	TempB,
	TempC,
	TempD,
	Levels_1,
	Levels_2,
	Levels_3,
	Levels_4,
	Levels_5,
	Levels_6,
	Levels_7,
	Levels_8
}

public enum Unlocks{
	EyePatch,
	Hat,
	Hook,
	Leg,
	Dress,
	Skeleton,
	Key,
	TaucherBrille,
	Sqiud
}
