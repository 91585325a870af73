namespace ChalkboardParkour.Actors
{
    /// <summary>
    /// Marks what the player's hands can use: a mount point to grab, or an obstacle to vault.
    /// </summary>
    public interface IMountableOrVaultable
    {
    }
}
