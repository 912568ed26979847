/*
 * A container for everything a scene holds: effects, meshes, images, materials, animations, nodes,
 * glyphs, character maps, physics models, cameras and lights. Every list is created with the scene
 * and exposed through a getter only, so callers can add and remove entries but can't replace a
 * list. VsdProvider is settable and starts null.
 */
using System.Collections.Generic;

namespace Toe.ContentPipeline
{
    public class Scene : SceneItem, IScene
    {
        private readonly IList<IEffect> effects = new List<IEffect>();

        private readonly IList<IMesh> geometries = new List<IMesh>();

        private readonly IList<IImage> images = new List<IImage>();

        private readonly IList<IMaterial> materials = new List<IMaterial>();

        private readonly IList<IAnimation> animations = new List<IAnimation>();

        private readonly IList<INode> nodes = new List<INode>();
        private readonly IList<IGlyph> glyphs = new List<IGlyph>();
        private readonly IList<ICharacterMap> characterMaps = new List<ICharacterMap>();

        public IList<IEffect> Effects => this.effects;

        public IList<IMesh> Geometries => this.geometries;

        public IList<IImage> Images => this.images;

        public IList<IMaterial> Materials => this.materials;

        public IList<IAnimation> Animations => this.animations;

        public IList<INode> Nodes => this.nodes;

        public IList<IGlyph> Glyphs => this.glyphs;

        public IList<ICharacterMap> CharacterMaps => this.characterMaps;

        public IList<IPhysicsModel> PhysicsModels { get; } = new List<IPhysicsModel>();

        public IList<ICamera> Cameras { get; } = new List<ICamera>();

        public IList<ILight> Lights { get; } = new List<ILight>();

        public IVsdProvider VsdProvider { get; set; }
    }
}
