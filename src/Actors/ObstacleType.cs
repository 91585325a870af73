/*
 * Names the kinds of obstacle that a RandomObstacle can be built as.
 */
namespace ChalkboardParkour.Actors
{
    public enum ObstacleType
    {
        Bin,
        Car,
        PhoneBox,
        Table,
        WheelieBin
    }
}
