/*
 * Wraps the XACT audio engine, wave bank and sound bank in one private instance reached only
 * through static methods. Initialize must run first; it builds that instance and adds it to the
 * game's components so that Update pumps the engine each frame. If no audio hardware exists, the
 * engine and banks stay null and every static method that checks them does nothing, so callers
 * need no checks of their own. Music is tracked as one current cue plus a stack of cue names, so
 * pushed music can be popped back to what played before. Random tracks are played as an intro cue
 * followed by a loop cue, with updateLoop making the switch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;



namespace PolyGameEngine.Tools
{
    /// <summary>
    /// This class manages all audio loading and playing for the game
    /// </summary>
    public class AudioMan : GameComponent

    {

        /// <summary>
        /// Private so that instances come only from Initialize, which stores the single one in
        /// audioManager.
        /// </summary>
        private AudioMan(Game game)
            : base(game)
        {
            try
            {

                this.audioEngine = new AudioEngine(@"Content\Audio\Polyxact.xgs");

                this.waveBank = new WaveBank(this.audioEngine, @"Content\Audio\Wave Bank.xwb");
                this.soundBank = new SoundBank(this.audioEngine, @"Content\Audio\Sound Bank.xsb");
                // rollCategory is static and is only set when the engine loads, so LoadSounds and
                // RollUpdate leave it alone without audio hardware.
                rollCategory = this.audioEngine.GetCategory("Roll");

            }
            catch (NoAudioHardwareException)
            {

                // Leaving all three null is what the null checks in GetCue, PlayCue and the music
                // methods rely on to turn into no-ops.
                this.audioEngine = null;
                this.waveBank = null;
                this.soundBank = null;

            }

        }

        public static void Initialize(Game game)
        {
            // A second call replaces the stored instance; the earlier one stays in the component
            // list if it was added.
            audioManager = new AudioMan(game);

            // With a null game the instance exists but is never added as a component, so nothing
            // calls Update to pump the engine.
            if (game != null)
                game.Components.Add(audioManager);
        }

        static AudioMan audioManager = null;

        AudioEngine audioEngine;
        SoundBank soundBank;
        WaveBank waveBank;

        static AudioCategory rollCategory;

        #region songs

        static string introCue;
        static string loopCue;

        static Random rand = new Random();
        /// <summary>
        /// Set to 1 once an intro cue starts and back to 0 once updateLoop has started the matching
        /// loop.
        /// </summary>
        public static int iLoop = 0;

        #endregion

        public Cue pauseCue;
        public Cue menuCue;
        public Cue RollCue;

        Cue musicCue;
        /// <summary>
        /// Names of music cues in push order; the top is the cue that should be playing, and
        /// PopMusic falls back to the one beneath it.
        /// </summary>
        Stack<string> musicCueNameStack = new Stack<string>();

        #region songs continued
        /// <summary>
        /// rand.Next(0, 3) returns 0, 1 or 2, so the switch always picks one of the three intro and
        /// loop pairs.
        /// </summary>
        public static void PlayMusic()
        {
            switch (rand.Next(0, 3))
            {
                case 0:
                    introCue = "Track1intro";
                    loopCue = "Track1loop";
                    break;
                case 1:
                    introCue = "Track2intro";
                    loopCue = "Track2loop";
                    break;
                case 2:
                    introCue = "Track3intro";
                    loopCue = "Track3loop";
                    break;
            }

            AudioMan.PlayMusic(introCue);
            iLoop = 1;
        }

        /// <summary>
        /// When the intro has stopped, or there is no intro cue (no audio hardware), the matching
        /// loop cue starts.
        /// </summary>
        public static void updateLoop()
        {
            // Stops the intro and starts the loop when the intro has stopped or no music cue
            // exists.
            if (audioManager.musicCue == null || audioManager.musicCue.IsStopped)
            {
                AudioMan.PlayMusic(loopCue);
                iLoop = 0;
            }
        }

        public static void menuPlay()
        {
            if (audioManager.menuCue != null)
                audioManager.menuCue.Play();
        }

        public static void menuStop()
        {
            if (audioManager.menuCue != null && audioManager.menuCue.IsPlaying)
                audioManager.menuCue.Stop(AudioStopOptions.Immediate);
        }

        public static bool getPause()
        {
            if (audioManager.pauseCue != null && audioManager.pauseCue.IsPlaying) return true;
            else return false;
        }

        /// <summary>
        /// A new pause cue is fetched on each call because a stopped XACT cue cannot be played
        /// again; the old one is disposed.
        /// </summary>
        public static void PauseMusicOn()
        {
            if (audioManager.pauseCue != null)
                audioManager.pauseCue.Dispose();
            audioManager.pauseCue = GetCue("Pauseloop");
            if (audioManager.musicCue != null)
                audioManager.musicCue.Pause();
            if (audioManager.pauseCue != null)
                audioManager.pauseCue.Play();
        }

        public static void PauseMusicOff()
        {
            if (audioManager.musicCue != null)
                audioManager.musicCue.Resume();
            if (audioManager.pauseCue != null)
                audioManager.pauseCue.Stop(AudioStopOptions.Immediate);
        }
        #endregion

        /// <summary>
        /// pauseCue and menuCue are both fetched from the same pause loop cue, so the menu plays
        /// that music too.
        /// </summary>
        public static void LoadSounds()
        {
            audioManager.pauseCue = GetCue("Pauseloop");
            audioManager.menuCue = GetCue("Pauseloop");

            audioManager.RollCue = GetCue("RollLoop");
            // Without audio hardware GetCue returns null, so the method returns before touching
            // rollCategory, which was never set.
            if (audioManager.RollCue == null)
                return;

            // The roll loop starts silent and keeps playing; RollUpdate only changes the category
            // volume.
            rollCategory.SetVolume(0.0f);
            audioManager.RollCue.Play();
        }

        /// <summary>
        /// The volume is the absolute speed, so -0.5 and 0.5 both give 0.5.
        /// </summary>
        public static void RollUpdate(float speed)
        {
            if (audioManager.audioEngine != null)
                rollCategory.SetVolume(Math.Abs(speed));   
        }

        /// <summary>
        /// Returns null for an empty name or when audio failed to load, so every caller has to
        /// check the result before using it.
        /// </summary>
        public static Cue GetCue(string cueName)
        {
            if (string.IsNullOrEmpty(cueName) || audioManager == null ||
                audioManager.audioEngine == null || audioManager.soundBank == null ||
                audioManager.waveBank == null)
            {
                return null;
            }

            return audioManager.soundBank.GetCue(cueName);
        }

        /// <summary>
        /// Plays a one-shot cue owned by the sound bank, so nothing is kept to stop or dispose
        /// later.
        /// </summary>
        public static void PlayCue(string cueName)
        {
            if (audioManager != null && audioManager.audioEngine != null
                && audioManager.soundBank != null && audioManager.waveBank != null)
            {
                audioManager.soundBank.PlayCue(cueName);
            }

        }

        /// <summary>
        /// Clearing the stack first makes this cue the only entry, so a later PopMusic leaves no
        /// music playing.
        /// </summary>
        public static void PlayMusic(string cueName)
        {
            if (audioManager != null)
            {
                audioManager.musicCueNameStack.Clear();
                PushMusic(cueName);
            }
        }

        public static void PushMusic(string cueName)
        {
            if (audioManager != null && audioManager.audioEngine != null
                && audioManager.soundBank != null && audioManager.waveBank != null)
            {
                audioManager.musicCueNameStack.Push(cueName);

                // The name is pushed even when that cue is already playing, so popping back later
                // finds it still on the stack without restarting it.
                if (audioManager.musicCue != null && audioManager.musicCue.Name == cueName)
                    return;

                if (audioManager.musicCue != null)
                {
                    // AsAuthored lets the cue finish as it was set up in XACT rather than cutting
                    // off; it is disposed because a stopped cue cannot be played again.
                    audioManager.musicCue.Stop(AudioStopOptions.AsAuthored);
                    audioManager.musicCue.Dispose();
                    audioManager.musicCue = null;
                }

                audioManager.musicCue = GetCue(cueName);

                if (audioManager.musicCue != null)
                {
                    audioManager.musicCue.Play();
                }
            }
        }

        /// <summary>
        /// Example: after PlayMusic("A") and PushMusic("B") the stack is A, B; popping leaves A on
        /// top, so B stops and A starts again.
        /// </summary>
        public static void PopMusic()
        {
            if (audioManager != null && audioManager.audioEngine != null
                && audioManager.soundBank != null && audioManager.waveBank != null)
            {
                string cueName = null;

                if (audioManager.musicCueNameStack.Count > 0)
                {
                    audioManager.musicCueNameStack.Pop();

                    if (audioManager.musicCueNameStack.Count > 0)
                    {
                        cueName = audioManager.musicCueNameStack.Peek();
                    }
                }

                // When the stack was empty or held one name, cueName stays null and this test
                // fails, so the current cue is stopped and nothing replaces it.
                if (audioManager.musicCue != null && audioManager.musicCue.Name == cueName)
                    return;

                if (audioManager.musicCue != null)
                {
                    audioManager.musicCue.Stop(AudioStopOptions.AsAuthored);
                    audioManager.musicCue.Dispose();
                    audioManager.musicCue = null;
                }

                if (!string.IsNullOrEmpty(cueName))
                {
                    audioManager.musicCue = GetCue(cueName);

                    if (audioManager.musicCue != null)
                    {
                        audioManager.musicCue.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the stack and stops the current cue, leaving the engine and banks loaded.
        /// </summary>
        public static void StopMusic()
        {
            if (audioManager != null)
            {
                audioManager.musicCueNameStack.Clear();

                if (audioManager.musicCue != null)
                {
                    audioManager.musicCue.Stop(AudioStopOptions.AsAuthored);
                    audioManager.musicCue.Dispose();
                    audioManager.musicCue = null;
                }
            }
        }

        /// <summary>
        /// The XACT engine has to be updated every frame for cues to advance and for IsStopped and
        /// IsPlaying to change.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (this.audioEngine != null)
            {
                this.audioEngine.Update();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Runs StopMusic first so the music cue is released before the banks, then disposes the
        /// banks before the engine; the finally block makes sure the base component is disposed
        /// even if a release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            try
            {
                if (disposing)
                {
                    StopMusic();

                    if (this.soundBank != null)
                    {
                        this.soundBank.Dispose();
                        this.soundBank = null;
                    }

                    if (this.waveBank != null)
                    {
                        this.waveBank.Dispose();
                        this.waveBank = null;
                    }

                    if (this.audioEngine != null)
                    {
                        this.audioEngine.Dispose();
                        this.audioEngine = null;
                    }

                }
            }
            finally
            {

                base.Dispose(disposing);
            }


        }
    }
}
