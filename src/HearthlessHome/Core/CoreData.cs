namespace HearthlessHome.Core
{
    /// <summary>
    /// This class is responsible for handling the core data of the game, all information
    /// is derived from here.
    /// </summary>
    public static class CoreData 
    {
        // Contains the name of our game
        public const string GameName = "Hearthless_Home";
    
        // Contains version in case we need to saving purposes and bug fixes 
        public const string GameVersion = "0.0.0-alpha";
    }
}
