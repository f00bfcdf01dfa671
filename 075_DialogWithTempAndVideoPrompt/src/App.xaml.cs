using System.Windows;

namespace DialogWithTempAndVideoPrompt
{
    public partial class App : Application
    {
    }
}
