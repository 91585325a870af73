/*
 * Vaultable objects expose position, size and a local apex point, and extend the shared
 * mount-or-vault contract.
 */
using Microsoft.Xna.Framework;
using ChalkboardParkour.Framework;


namespace ChalkboardParkour.Actors
{
    public interface IVaultable: IMountableOrVaultable
    {
        Vector2 LocalApexPoint { get; }
        Vector2 Size { get; }
        Vector2 Position { get; }
    }
}
