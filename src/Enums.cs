/// <summary>
/// Game-wide enumerations for ad events, GUI modes, game states, power-ups, sound events and
/// tutorial kinds, each numbered from zero in declaration order.
/// </summary>
public enum AdEvent : int
{
    FullScreen,
    ForceVideo,
}
public enum GUIMode : int
{
    InGame,
    GameOver
}
public enum GameState : int
{
    Trampolines,
    Flying,
    Underwater,
}
/// <summary>
/// Besides naming power-ups, these values are cast to int and passed as the sound argument when
/// tutorial sounds are played.
/// </summary>
public enum PowerupType : int
{
    FlyHigh,
    BounceAround,
    SpacyTimes,
    GoldEater,
    Rand
}

public enum SoundEvent : int
{
    PlayerBounced,
    CoinCollected,
    CoinCount,
    PowerupCollected,
    PowerupCountDown,
    HundredMeters,
    PlayerDeath,
    PerfectBounce,
    Pause,
    Restart,
    GameStarted,
    WingFlap,

    CoinLoop,
    DistanceLoop,
    BGM,

    VO,
    PlayerCannon,
    SwimSound,

    MissileWarning,
    MissileFire,

    CloudCollision,
    CloudParachute,

    AnimalSound,

    Tutorial,
    OxygenPickup,
    BadBounce
}
public enum TutorialType : int
{
    Tilt,
    Perfect,
    Flying,
    Underwater,
    Standard
}
