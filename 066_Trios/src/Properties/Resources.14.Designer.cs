namespace Trios.Properties {
    public partial class Resources {

        public static string CleanDataFileSaveDialogTitle {
            get {
                return ResourceManager.GetString("CleanDataFileSaveDialogTitle", resourceCulture);
            }
        }

        public static string CleanDataFileSaveFailedDetail {
            get {
                return ResourceManager.GetString("CleanDataFileSaveFailedDetail", resourceCulture);
            }
        }

        public static string CleanDataFileSourceNotFound {
            get {
                return ResourceManager.GetString("CleanDataFileSourceNotFound", resourceCulture);
            }
        }

        public static string CleanDataFileSuffix {
            get {
                return ResourceManager.GetString("CleanDataFileSuffix", resourceCulture);
            }
        }

        public static string CleanDataFileErrorMessage {
            get {
                return ResourceManager.GetString("CleanDataFileErrorMessage", resourceCulture);
            }
        }

        public static string CleanDataFileFilter {
            get {
                return ResourceManager.GetString("CleanDataFileFilter", resourceCulture);
            }
        }

        public static string CleanDataFileLoadFailedMessage {
            get {
                return ResourceManager.GetString("CleanDataFileLoadFailedMessage", resourceCulture);
            }
        }

        public static string CleanDataFileLoadFailedNoDetail {
            get {
                return ResourceManager.GetString("CleanDataFileLoadFailedNoDetail", resourceCulture);
            }
        }

        public static string CleanDataFileMustSaveFirst {
            get {
                return ResourceManager.GetString("CleanDataFileMustSaveFirst", resourceCulture);
            }
        }

        public static string CleanDataFileTitle {
            get {
                return ResourceManager.GetString("CleanDataFileTitle", resourceCulture);
            }
        }

        public static string WordFileOpenSearchString {
            get {
                return ResourceManager.GetString("WordFileOpenSearchString", resourceCulture);
            }
        }

        public static string WordFilesOpenSearchString {
            get {
                return ResourceManager.GetString("WordFilesOpenSearchString", resourceCulture);
            }
        }

        public static string WordXFileOpenSearchString {
            get {
                return ResourceManager.GetString("WordXFileOpenSearchString", resourceCulture);
            }
        }

        public static string WorkflowTitle {
            get {
                return ResourceManager.GetString("WorkflowTitle", resourceCulture);
            }
        }

        public static string XmlExportIUPACSchemaNotSupported {
            get {
                return ResourceManager.GetString("XmlExportIUPACSchemaNotSupported", resourceCulture);
            }
        }

        public static string XmlFileExportTitle {
            get {
                return ResourceManager.GetString("XmlFileExportTitle", resourceCulture);
            }
        }
    }
}
