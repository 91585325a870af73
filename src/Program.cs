namespace ChalkboardParkour
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (ChalkboardParkour Parkour = new ChalkboardParkour())
            {
                Parkour.Run();
            }
        }
    }
#endif
}
