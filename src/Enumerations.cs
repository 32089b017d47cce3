/*
 * Declares the shared enumerations for the game's phase, the avatar animation to play, and how a
 * screen is being shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Shadows;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Effects.Techniques;
using SynapseGaming.LightingSystem.Effects.Materials;
using SynapseGaming.LightingSystem.Editing;

namespace AvatarWorkOut
{
    #region Game States
    
    /// <summary>
    /// an enumeration of the phase the game is in.
    /// </summary>
    public enum GameState : int
    {
        TrainerWarmUpInfo = 0,
        WarmUp = 1,
        /// <summary>
        /// Members without a value continue from WarmUp = 1, so LevelInProgress is 2 and EndOfGame
        /// is 3.
        /// </summary>
        LevelInProgress,
        EndOfGame
    }

    #endregion
    
    //6/5/2012
    #region Avatar Animation type
    
    
    public enum AnimationType
    {
        //static animations
        Idle1,
        /// <summary>
        /// Members count up from Idle1 at 0 in listed order, so Clap is 6 and SwingClub is 17.
        /// </summary>
        Idle2,
        Idle3,
        Idle4,
        //quick animations
        Celebrate,
        Wave,
        Clap,

        //Structured exercise
        Walk,
        Run,
        StrafeLeft,
        Throw,
        Kick,
        Jump,

        //random/composed exercise
        Punch,
        Push,
        Pull,
        Pickup,
        SwingClub,        
    }
    

    #endregion

    #region ScreenState
    /// <summary>
    /// Enumeration identifies how the screen is being shown
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// Members take the values 0 to 3 in the order listed.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    #endregion
}
