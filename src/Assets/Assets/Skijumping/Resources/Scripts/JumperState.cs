/// <summary>
/// A jumper's phase: start beam, inroad, air, landing, landed or control lost.
/// </summary>
public enum JumperState
{
    OnStartBeam,
    OnInroad,
    OnAir,
    Landing,
    Landed,
    OnControllLost
}
