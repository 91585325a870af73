/*
 * Names four player states: grounded, airborne, hanging and mounting.
 */
namespace ChalkboardParkour.Actors.PlayerStates
{
    public enum PlayerStateName
    {
        Grounded,
        Airborne,
        Hanging,
        Mounting
    }
}
