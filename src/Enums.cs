// Names are stored and parsed as text (PlayerID, Languages, Avatars, UserSettings), so they stay as written.
public enum PlayerID { PlayerA = 0, PlayerB = 1 }

public enum PointId
{
    P0, P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15, P16, P17, P18, P19, P20, P21, P22, P23,
    hit = 24, hitBot = 25, P99 = 99
}

/// <summary>0 is the starter-pack tile.</summary>
public enum BoardTypes { StarterPack = 0, Classic = 1, Fast = 2, BackGammon = 3 }

public enum GameState { WaitingForStart, Play, ScoreScreen }

public enum LevelTiers { A, B, C, D, E, F, G, H }

/// <summary>The codes of the language tables.</summary>
public enum Languages { tr, en, de, es, nl, fr, it, ru, po }

public enum Avatars
{
    avatar1 = 1, avatar2, avatar3, avatar4, avatar5, avatar6, avatar7, avatar8, avatar9, avatar10, avatar11, avatar12, avatar13, avatar14,
    avatar15, avatar16, avatar17, avatar18, avatar19, avatar20, avatar21, avatar22, avatar23, avatar24, avatar25, avatar26, avatar27
}

public enum UserSettings { Music, Sound, Chat, Autoroll }

public enum LoginType { anonymous, registered }

public enum Scenes { Gameplay }

public enum AchievementType { }

/// <summary>The wheel's slots, in the order of SpinItem.spinId.</summary>
public enum WheelOfFortuneId { Slot0, Slot1, Slot2, Slot3, Slot4, Slot5, Slot6, Slot7, Slot8, Slot9 }
