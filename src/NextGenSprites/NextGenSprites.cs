/*
 * Shader names for colors, one vector, textures and toggleable features, grouped in one namespace.
 */
namespace NextGenSprites {

    /// <summary>
    /// Color slots include three extra sprite layers and two extra emission layers.
    /// </summary>
    public enum ShaderColor {
        Sprite,
        SpriteLayer1,
        SpriteLayer2,
        SpriteLayer3,
        Curvature,
        Emission,
        EmissionLayer2,
        EmissionLayer3,
        DissolveGlow
    }

    /// <summary>
    /// Only one vector property is named here.
    /// </summary>
    public enum ShaderVector4 {
        HSBC
    }

    public enum ShaderTexture {
        Sprite,
        SpriteLayer1,
        SpriteLayer2,
        SpriteLayer3,
        StencilMask,
        Curvature,
        EmissionMask,
        Reflection,
        ReflectionMask,
        Transmission,
        Dissolve,
        Refraction,
        Flow,
        RenderTexture
    }

    /// <summary>
    /// These are features selectable on the shader, and ShaderFeatureRuntime lists a four-member
    /// subset of them.
    /// </summary>
    public enum ShaderFeature {
        SpriteMultiLayer,
        SpriteScrolling,
        SpriteStencil,
        Curvature,
        Reflection,
        Emission,
        EmissionPulse,
        Transmission,
        Dissolve,
        DoubleSided,
        PixelSnap,
        AutoScrolling,
        HueShift,
        RenderTexture
    }

    /// <summary>
    /// Every one of these four names also appears in ShaderFeature.
    /// </summary>
    public enum ShaderFeatureRuntime {
        Curvature,
        Reflection,
        Emission,
        Dissolve
    }
}
