/// <summary>
/// Login interfaces with explicit values: EvroTix at 0, then Fork, SelteLor and Torteza at 10 to
/// 12.
/// </summary>
public enum LoginInterfaceType
{
    EvroTix = 0,
    Fork = 10,
    SelteLor = 11,
    Torteza = 12,
}
