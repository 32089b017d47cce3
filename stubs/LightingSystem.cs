// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem.*), a commercial
// renderer that no registry serves. It keeps what the game submits to a scene and renders nothing, so
// the workout shows its 2D layer over black. Scene and SceneEnvironment are content types, built from
// XML by the content builder and loaded through the game's ContentManager.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Avatar;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Shadows;

namespace SynapseGaming.LightingSystem.Core
{
    public enum DetailPreference
    {
        High,
        Medium,
        Low,
        Off
    }

    public enum SamplingPreference
    {
        Anisotropic,
        Trilinear
    }

    public class LightingSystemPreferences
    {
        public DetailPreference EffectDetail { get; set; }
        public DetailPreference ShadowDetail { get; set; }
        public float ShadowQuality { get; set; }
        public SamplingPreference TextureSampling { get; set; }
    }

    public class LightingSystemManager
    {
        public LightingSystemManager(IServiceProvider services, ContentManager content) { }

        public void Unload() { }
    }

    /// <summary>The engine's start-up splash: it shows nothing and is done once it has run a frame.</summary>
    public class SplashScreenGameComponent : GameComponent
    {
        public SplashScreenGameComponent(Game game, GraphicsDeviceManager graphics) : base(game) { }

        public static bool DisplayComplete { get; private set; }

        public override void Update(GameTime gameTime)
        {
            DisplayComplete = true;
            Game.Components.Remove(this);
        }
    }

    /// <summary>Objects of one kind submitted to a scene, kept until the scene is unloaded.</summary>
    public class SubmittedObjects
    {
        private readonly List<object> items = new List<object>();

        public void Submit(object item)
        {
            items.Add(item);
        }

        internal void Clear()
        {
            foreach (object item in items)
                if (item is IDisposable)
                    ((IDisposable)item).Dispose();
            items.Clear();
        }
    }

    public class ResourceManager : SubmittedObjects
    {
        public void AssignOwnership(object resource)
        {
            Submit(resource);
        }
    }

    public class ObjectManager : SubmittedObjects
    {
        public void SubmitStaticSceneObjectPerMesh(Model model, Matrix world, ObjectVisibility visibility)
        {
            foreach (ModelMesh mesh in model.Meshes)
                Submit(mesh);
        }

        public void Optimize() { }
    }

    public class LightManager : SubmittedObjects
    {
        public void SubmitStaticAmbientLight(Vector3 color, float intensity)
        {
            Submit(color * intensity);
        }

        public void SubmitStaticPointLight(Vector3 color, Vector3 position, float intensity, float radius,
            bool fillLight, int falloffStrength, ShadowType shadowType, float shadowQuality,
            float shadowPrimaryBias, float shadowSecondaryBias, object shadowGroup)
        {
            Submit(position);
        }
    }

    public class AvatarManager : SubmittedObjects { }

    public class RenderManager
    {
        /// <summary>Nothing is drawn: there is no renderer behind the stand-in.</summary>
        public void Render() { }
    }

    public class SceneInterface
    {
        public SceneInterface(GraphicsDeviceManager graphics) { }

        public ResourceManager ResourceManager { get; private set; }
        public ObjectManager ObjectManager { get; private set; }
        public LightManager LightManager { get; private set; }
        public AvatarManager AvatarManager { get; private set; }
        public RenderManager RenderManager { get; private set; }

        public void CreateDefaultManagers(bool useDeferredRendering)
        {
            ResourceManager = new ResourceManager();
            ObjectManager = new ObjectManager();
            LightManager = new LightManager();
            AvatarManager = new AvatarManager();
            RenderManager = new RenderManager();
        }

        public void ApplyPreferences(LightingSystemPreferences preferences) { }

        public void Update(GameTime gameTime) { }

        public void BeginFrameRendering(SceneState state) { }

        public void EndFrameRendering() { }

        public void Unload()
        {
            ObjectManager.Clear();
            LightManager.Clear();
            AvatarManager.Clear();
            ResourceManager.Clear();
        }
    }

    public class SceneState
    {
        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime,
            SceneEnvironment environment, FrameBuffers frameBuffers, bool renderingToScreen) { }

        public void EndFrameRendering() { }
    }

    /// <summary>Environment settings, loaded from content.</summary>
    public class SceneEnvironment
    {
        public float VisibleDistance { get; set; }
    }
}

namespace SynapseGaming.LightingSystem.Rendering
{
    public enum ObjectVisibility
    {
        Rendered,
        RenderedAndCastShadows
    }

    public enum ObjectType
    {
        Static,
        Dynamic
    }

    public class FrameBuffers
    {
        public FrameBuffers(GraphicsDeviceManager graphics, DetailPreference targetDetail, DetailPreference pageDetail) { }
    }

    /// <summary>An avatar placed in a scene.</summary>
    public class Avatar
    {
        public Avatar(AvatarRenderer renderer, AvatarDescription description) { }

        public ObjectVisibility Visibility { get; set; }
        public IList<Matrix> SkinBones { get; set; }
        public Matrix World { get; set; }
        public ObjectType ObjectType { get; set; }
    }
}

namespace SynapseGaming.LightingSystem.Lights
{
    public interface ILight
    {
        bool Enabled { get; set; }
        bool AffectedInCode { get; set; }
    }

    public interface ILightGroup
    {
        string Name { get; }
        IList<ILight> Lights { get; }
    }

    /// <summary>A light scene, loaded from content; the placeholder scene holds no groups.</summary>
    public class Scene
    {
        public List<ILightGroup> LightGroups { get; set; } = new List<ILightGroup>();
    }
}

namespace SynapseGaming.LightingSystem.Shadows
{
    public enum ShadowType
    {
        None,
        AllObjects
    }
}

namespace SynapseGaming.LightingSystem.Editor
{
    /// <summary>The in-game editor; the workout declares one but never opens it.</summary>
    public class LightingSystemEditor { }
}

// Namespaces that Enumerations.cs imports but whose types the game never uses: one holder each, so the
// imports resolve.
namespace SynapseGaming.LightingSystem.Effects
{
    public static class EffectsNamespace { }
}

namespace SynapseGaming.LightingSystem.Effects.Techniques
{
    public static class TechniquesNamespace { }
}

namespace SynapseGaming.LightingSystem.Effects.Materials
{
    public static class MaterialsNamespace { }
}

namespace SynapseGaming.LightingSystem.Editing
{
    public static class EditingNamespace { }
}
