/*
 * Describes a level: its world size, camera bounds, player, obstacles, layers, finish position,
 * music resource and name. The camera clamps its centre to CameraBounds and measures parallax
 * progress against Size.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Managers;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Framework;

namespace ChalkboardParkour.Levels
{
    public interface ILevel
    {
        #region Properties

        Vector2 Size { get; }
        Rectangle CameraBounds { get; }
        Player Player { get; }
        IEnumerable<Actor> Obstacles { get; }
        List<Layer> Layers { get; }
        float Finish { get; }
        string MusicResourceName { get; }
        string Name { get; }

        #endregion

    }
}
