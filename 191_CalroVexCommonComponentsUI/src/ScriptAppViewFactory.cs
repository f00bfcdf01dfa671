namespace CalroVex.CommonComponents.UI
{
    using Utils;

    /// <summary>
    /// Creates the views of script documents: the block view and the Python view. Their settings
    /// write no record to a document file, so no settings are made from a stored object type id.
    /// </summary>
    public class ScriptAppViewFactory : IAppViewFactory
    {
        public IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            switch ((AppViewType)settings.Type)
            {
                case AppViewType.Blockly:
                    return new BlocklyTab(document, settings);
                case AppViewType.Python:
                    return new PythonTab(document, settings);
                default:
                    return null;
            }
        }

        public IAppViewSettings CreateViewSettings(AppViewType type)
        {
            switch (type)
            {
                case AppViewType.Blockly:
                    return BlocklyTab.CreateDefaultViewSettings();
                case AppViewType.Python:
                    return PythonTab.CreateDefaultViewSettings();
                default:
                    return null;
            }
        }

        public IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            return null;
        }
    }
}
