/*
 * Lists seven zone kinds, each fixed to an integer from 0 to 6.
 */
namespace Amt2k.Protocol.Models
{
    /// <summary>
    /// Casting an integer outside 0–6 gives an unnamed value, not an error.
    /// </summary>
    public enum ZoneType
    {
        Commom = 0,
        Temporized = 1,
        Follower = 2,
        TwentyFourHours = 3,
        Pannic = 4,
        MedicalEmergency = 5,
        Fire = 6
    }
}
