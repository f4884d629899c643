// Stand-in for what XNA 3.1 had and MonoGame lacks: SpriteBlendMode with SpriteBatch.Begin(SpriteBlendMode),
// and SoundEffect.Play(float volume). Both map onto MonoGame's own calls.
using Microsoft.Xna.Framework.Audio;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None, AlphaBlend }

    public static class SpriteBlendModeExtensions
    {
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred,
                blendMode == SpriteBlendMode.None ? BlendState.Opaque : BlendState.NonPremultiplied);
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public static class SoundEffectExtensions
    {
        public static bool Play(this SoundEffect soundEffect, float volume)
        {
            return soundEffect.Play(volume, 0f, 0f);
        }
    }
}
