/*
 * Serves as a global pool of UI particles: ShowParticles reuses entries of Particles in a ring,
 * resetting each, placing it at Pos, giving it the chosen sprite and Target, and rotating it into
 * a fan before activating it.
 */
using System;
using UnityEngine;


public class UIParticleHandler : MonoBehaviour
{
    private void Awake()
    {
        UIParticleHandler.Instance = this;
    }

    public void ShowParticles(UIParticleHandler.sprites spr, int Amount, Vector2 Pos, Transform Target)
    {
        for (int i = 0; i < Amount; i++) // Amount is the number of particles of the selected icon
        {
            // Integer division: 8 particles are 45 degrees apart, 7 give 51. The loop does not run
            // when Amount is 0, so there is no division by zero.
            float angleStep = 360 / Amount;
            // Checking i caps each call at Particles.Length particles, while the ring index
            // CurrentParticle decides which entries are reused, possibly ones still in flight.
            if (i < this.Particles.Length)
            {
                this.Particles[this.CurrentParticle].Reset();
                this.Particles[this.CurrentParticle].Tr.position = Pos;
                this.Particles[this.CurrentParticle].Target = Target;
                if (spr == sprites.Coin)
                {
                    this.Particles[this.CurrentParticle].img.sprite = Coin;
                }
                if (spr == sprites.Diamond)
                {
                    this.Particles[this.CurrentParticle].img.sprite = Diamond;
                }
                if (spr == sprites.Star)
                {
                    this.Particles[this.CurrentParticle].img.sprite = Star;
                }
                if (spr == sprites.Feather)
                {
                    this.Particles[this.CurrentParticle].img.sprite = Feather;
                }
                if (spr == sprites.Puzzle)
                {
                    this.Particles[this.CurrentParticle].img.sprite = Puzzle;
                }
                // The angle comes from the ring index rather than i, plus a random integer from
                // -10 to 9 degrees.
                this.Particles[this.CurrentParticle].Tr.Rotate(0, 0, angleStep * (this.CurrentParticle + 1) + UnityEngine.Random.Range(-10, 10));
                this.Particles[this.CurrentParticle].gameObject.SetActive(true);
                CurrentParticle++;
            }
            if (this.CurrentParticle >= this.Particles.Length)
            {
                this.CurrentParticle = 0;
            }
        }

    }
    
    public Sprite Coin;
    
    public Sprite Diamond;
    
    public Sprite Star;
    
    public Sprite Feather;
    
    public Sprite Puzzle;
    
    public Particle[] Particles;
    
    public int CurrentParticle;
    
    public static UIParticleHandler Instance;
    
    public enum sprites
    {
        Coin,
        Diamond,
        Star,
        Feather,
        Puzzle
    }
}
