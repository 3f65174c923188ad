/// <summary>
/// Enumerations shared across the game. Several end in Size, a value past the real ones, which
/// GameManager and MoveOpenMenuManager use as a starting value.
/// </summary>
public enum MedalType { Bronze, Silver, Gold, Size }

public enum GoodsRetentionType { Get, Used }

public enum RewardType { Gold, Dia, Exp, Size }

public enum MainMenuTab { Rifle, Bullet, Sights, Gear, HelpItem }

public enum HelpItemType { DiableWind, Zoom }

public enum BuyType { Gold, Dia }

/// <summary>
/// Names double as JSON language keys in LocalStringDatabase and, with underscores removed, as
/// device language names.
/// </summary>
public enum LanguageType { Korean, English, Japanese, Chinese_Traditional, Spanish, Portuguese, Indonesian }

public enum SelectedLobbyType { Stage, TimeRace, Multi, Equipment, Size }

public enum MainLobbyMenu { Stage, TimeRace, Multi, ItemShop, Size }

public enum GamePlayMode { Single_Stage, Single_Mode, Single_Mini, Multi_1, Multi_2, Multi_3, Multi_4, Multi_5, Size }

public enum BGMSound { bgm_lobby }

public enum FileType { prefab }

public enum PopupType { MB_OK, MB_OKCancle }
