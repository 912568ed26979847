namespace Toe.ContentPipeline
{
  using System.Collections.Generic;

  /// <summary>
  /// Root of a scene: the shared lists of assets that nodes refer to, plus font glyph data.
  /// </summary>
  public interface IScene : ISceneItem, INodeContainer
  {
    IList<IEffect> Effects { get; }

    IList<IMesh> Geometries { get; }

    IList<ICamera> Cameras { get; }

    IList<ILight> Lights { get; }

    IList<IPhysicsModel> PhysicsModels { get; }

    IList<IAnimation> Animations { get; }

    IList<IImage> Images { get; }

    IList<IMaterial> Materials { get; }

    /// <summary>
    /// Glyphs of the associated font
    /// </summary>
    IList<IGlyph> Glyphs { get; }

    /// <summary>
    /// Character Maps linking a character to a glyph
    /// </summary>
    IList<ICharacterMap> CharacterMaps { get; }

    /// <summary>
    /// Provides visible submeshes for a camera position.
    /// </summary>
    IVsdProvider VsdProvider { get; set; }
  }
}
