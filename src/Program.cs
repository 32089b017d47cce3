namespace AvatarWorkOut
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            using (ValetParkingIncGame game = new ValetParkingIncGame())
            {
                // Two game pads, driven from the keyboard (see README).
                game.Components.Add(new Stubs.KeyboardGamePads(game));
                game.Run();
            }
        }
    }
#endif
}
