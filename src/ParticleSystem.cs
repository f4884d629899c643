/*
 * Holds the settings for one kind of burst and a list of live particles. AddParticles spawns a set
 * number of particles at a point, each with a random direction and speed inside the set ranges and
 * a random life, scale and rotation. Update advances them by the frame's seconds and then drops
 * the inactive ones, and Draw fades each one by its age. The two subclasses only pass other
 * settings to the protected constructor.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// A burst of Particles from one point, drawn with the system's texture and fading over their life.
    /// This one is the smoke plume over a decided round.
    /// </summary>
    class ParticleSystem
    {
        Texture2D texture;
        Vector2 origin;
        List<Particle> particles = new List<Particle>();

        int howMany;
        float minSpeed, maxSpeed, minAngle, maxAngle, lifetime, scale;
        Vector2 acceleration;

        /// <summary>
        /// Smoke: 20 particles with speeds from 20 to 100, aimed between -π and 0, that is from
        /// left through straight up to right, pushed further up by an acceleration of 10, and
        /// living up to 3 seconds.
        /// </summary>
        public ParticleSystem(ContentManager content)
            : this(content, "smoke", 20, 20, 100, -MathHelper.Pi, 0, new Vector2(0, -10), 3, 2)
        {
        }

        /// <summary>Angles are in radians; negative ones point up the screen.</summary>
        protected ParticleSystem(ContentManager content, string textureName, int howMany, float minSpeed,
                                 float maxSpeed, float minAngle, float maxAngle, Vector2 acceleration,
                                 float lifetime, float scale)
        {
            texture = content.Load<Texture2D>(textureName);
            // An origin at the texture centre makes rotation and scale act about the particle's
            // position.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            this.howMany = howMany;
            this.minSpeed = minSpeed;
            this.maxSpeed = maxSpeed;
            this.minAngle = minAngle;
            this.maxAngle = maxAngle;
            this.acceleration = acceleration;
            this.lifetime = lifetime;
            this.scale = scale;
        }

        public void AddParticles(Vector2 where)
        {
            for (int i = 0; i < howMany; i++)
            {
                float angle = RPS_SuperXtremeHDRemixGame.RandomBetween(minAngle, maxAngle);
                float speed = RPS_SuperXtremeHDRemixGame.RandomBetween(minSpeed, maxSpeed);
                // Cos and Sin of the angle give a unit vector, for example angle -π/2 gives (0,
                // -1), straight up, which the speed then scales.
                Vector2 velocity = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle)) * speed;

                Particle particle = new Particle();
                // Life and scale are drawn from half to all of the set values and rotation within
                // π/4 either way, so the particles in one burst vary.
                particle.Initialize(where, velocity, acceleration,
                                    RPS_SuperXtremeHDRemixGame.RandomBetween(lifetime / 2, lifetime),
                                    RPS_SuperXtremeHDRemixGame.RandomBetween(scale / 2, scale),
                                    RPS_SuperXtremeHDRemixGame.RandomBetween(-MathHelper.PiOver4, MathHelper.PiOver4));
                particles.Add(particle);
            }
        }

        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle particle in particles)
                particle.Update(dt);

            // Removal waits until after the loop, since changing a List inside a foreach over it
            // throws.
            particles.RemoveAll(delegate(Particle particle) { return !particle.Active; });
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            foreach (Particle particle in particles)
            {
                // Fades in and out: 0 at the start and the end of the life, 1 halfway.
                float age = particle.TimeSinceStart / particle.Lifetime;
                // An age of 0.25 gives 4 × 0.25 × 0.75 = 0.75, and an age of 0.5 gives 1.
                float alpha = 4 * age * (1 - age);

                spriteBatch.Draw(texture, particle.Position, null, Color.White * alpha, particle.Rotation,
                                 origin, particle.Scale, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }
    }

    /// <summary>The explosion over a lost match.</summary>
    class ParticleSystemBig : ParticleSystem
    {
        /// <summary>
        /// Explosion: 40 particles with speeds from 150 to 400 in any direction round the full
        /// circle, no acceleration, and a life of up to 1.2 seconds.
        /// </summary>
        public ParticleSystemBig(ContentManager content)
            : base(content, "explosion", 40, 150, 400, 0, MathHelper.TwoPi, Vector2.Zero, 1.2f, 3)
        {
        }
    }

    /// <summary>The balloons rising over a won match.</summary>
    class ParticleSystemHappy : ParticleSystem
    {
        /// <summary>
        /// Balloons: angles from -3π/4 to -π/4, a quarter turn either side of straight up, with an
        /// upward acceleration of 60 and a life of up to 4 seconds.
        /// </summary>
        public ParticleSystemHappy(ContentManager content)
            : base(content, "balloon", 15, 50, 150, -MathHelper.Pi * 3 / 4, -MathHelper.PiOver4,
                   new Vector2(0, -60), 4, 1.5f)
        {
        }
    }
}
