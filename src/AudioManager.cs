/*
 * Loads the XACT audio engine, wave bank and sound bank from fixed content paths, then starts both
 * music cues and pauses them at once so they can later be resumed. PlayMusic pauses both cues and
 * resumes the one matching its name. PlaySound fires one-shot cues by name, and the appreciate and
 * angry helpers pick one of them at random. LoadContent must run before any other method, because
 * the others use soundBank and the music cues, which stay null until it does.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarWorkOut
{
    /// <summary>
    /// The Audio Manager is necessary for Windows games to ensure proper sound and music playback
    /// </summary>
    public static class AudioManager
    {
        public static AudioEngine audioEngine;
        public static WaveBank waveBank;
        public static SoundBank soundBank;

        //******************************************************************
        //CUES
        public static Cue MainMusic = null;
        public static Cue Action1Music = null;
        public static Cue ClimaxMusic = null;
        public static Cue EngineSound = null;
        public static Cue CopterSound = null;

        public static bool IsCopterSoundPlaying = false;

        public static bool IsAudioManagerInitialized = false;
        
        public static void LoadContent()
        {
            // The wave bank and sound bank constructors take the engine, so the engine must be
            // created first.
            audioEngine = new AudioEngine(@"Content\Audio\" + "ValetParkingAudio.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\Audio\" + "Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\Audio\" + "Sound Bank.xsb");
            MainMusic = soundBank.GetCue("BackgroundMusic1");
            // Playing and then pausing leaves the cue paused, so PlayMusic can start it with
            // Resume.
            MainMusic.Play();
            MainMusic.Pause();

            Action1Music = soundBank.GetCue("BackgroundMusic2");
            Action1Music.Play();
            Action1Music.Pause();
        }

        public static void PlayMusic(string music)
        {
            PauseAnyMusicThatMayBeOn();
            // An unmatched name leaves all music silent, since both cues were just paused.
            switch (music)
            {
                case "BackgroundMusic1":
                    MainMusic.Resume();
                    break;
                case "BackgroundMusic2":
                    Action1Music.Resume();
                    break;
            }
        }


        public static void PlaySound(string sound)
        {
            soundBank.PlayCue(sound);
        }

        public static void PlayAppreciateSounds()
        {
            Random r = new Random();
            // The upper bound is exclusive, so result is 1 or 2, picking each cue about half the
            // time.
            int result = r.Next(1, 3);

            switch (result)
            {
                case 1:
                    PlaySound("GoodJob");
                    break;
                case 2:
                    PlaySound("Thanks_Woman");
                    break;
            }
        }

        public static void PlayAngrySounds()
        {
             Random r = new Random();
             // Next(1, 5) yields 1 to 4, and two values map to each cue, so each plays about half
             // the time.
             int result = r.Next(1, 5);

             switch (result)
             {
                 case 1:
                 case 2:
                     PlaySound("YouIdiot");
                     break;
                 case 3:
                 case 4:
                     PlaySound("AbuseBleep");
                     break;
             }
        }

        public static void PauseAnyMusicThatMayBeOn()
        {
            MainMusic.Pause();
            Action1Music.Pause();
        }
    }
}
