namespace CalroVex.Utils
{
    /// <summary>
    /// Holds the running application. The application sets App once at start-up
    /// (MainApp.App = this); every other part reaches the main application services through it.
    /// </summary>
    public static class MainApp
    {
        public static IMainApp App { get; set; }
    }
}
