/// <summary>
/// Thirteen spell identifiers with sequential values, starting with TNT as 0.
/// </summary>
public enum ID_Spell
{
    TNT,
    FireJar,
    Mine,
    Battery,
    Wind,
    Ball,
    Storm,
    LightingHit,
    FireRain,
    Freeze,
    AirBombs,
    NuclearExplosion,
    Spikes
}
