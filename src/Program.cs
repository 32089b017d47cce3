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
                game.Run();
            }
        }
    }
#endif
}
