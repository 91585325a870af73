/*
 * Names the Farseer collision categories fixtures are given, each a distinct single bit from Cat1
 * to Cat10, so contact filters combine them with OR and test them with AND; WallJumpable is the
 * union of Obstacle and Building, so a test against it matches fixtures in either category.
 */
using FarseerPhysics.Dynamics;

namespace ChalkboardParkour.Managers
{
    public static class ChalkboardParkourCategory
    {
        public static readonly Category None = Category.None;
        public static readonly Category Player = Category.Cat1;
        public static readonly Category Obstacle = Category.Cat2;
        public static readonly Category Ground = Category.Cat3;
        public static readonly Category VaultSensor = Category.Cat4;
        public static readonly Category PlayerHand = Category.Cat5;
        public static readonly Category Building = Category.Cat6;
        public static readonly Category Climbable = Category.Cat7;
        public static readonly Category MountPoint = Category.Cat8;
        public static readonly Category PlayerHandSensor = Category.Cat9;
        public static readonly Category Sign = Category.Cat10;
        public static readonly Category All = Category.All;

        public static readonly Category WallJumpable = Obstacle | Building;
    }
}
