namespace AvatarWorkOut
{
     /// <summary>
     /// Session Customization instance variables to be used by the controls and game player classes
     /// This Class is a little overkill for this game
     /// </summary>
    public class SessionCustomization
    {
        /// <summary>
        /// All three options start enabled.
        /// </summary>
        public bool gameSoundsEnabled = true;
        public bool gameMusicEnabled = true;
        public bool gameVibrationEnabled = true;
    }
}
