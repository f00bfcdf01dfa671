namespace CalroVex.VideoCapture.Properties
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalroVex.VideoCapture.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ClearCaptureDevicesFailed
        {
            get
            {
                return ResourceManager.GetString("ClearCaptureDevicesFailed", resourceCulture);
            }
        }

        internal static string Export_DefaultBitmapFileName
        {
            get
            {
                return ResourceManager.GetString("Export_DefaultBitmapFileName", resourceCulture);
            }
        }

        internal static string Export_DefaultFileName
        {
            get
            {
                return ResourceManager.GetString("Export_DefaultFileName", resourceCulture);
            }
        }

        internal static string Export_FailedToSave
        {
            get
            {
                return ResourceManager.GetString("Export_FailedToSave", resourceCulture);
            }
        }

        internal static string Export_Filters
        {
            get
            {
                return ResourceManager.GetString("Export_Filters", resourceCulture);
            }
        }

        internal static string FailShowProperties
        {
            get
            {
                return ResourceManager.GetString("FailShowProperties", resourceCulture);
            }
        }

        internal static string ImageString
        {
            get
            {
                return ResourceManager.GetString("ImageString", resourceCulture);
            }
        }

        internal static string StopGraphFailed
        {
            get
            {
                return ResourceManager.GetString("StopGraphFailed", resourceCulture);
            }
        }

        internal static string Video_AM_MEDIA_TYPE_Leaked
        {
            get
            {
                return ResourceManager.GetString("Video_AM_MEDIA_TYPE_Leaked", resourceCulture);
            }
        }

        internal static string Video_AddCaptureFilter
        {
            get
            {
                return ResourceManager.GetString("Video_AddCaptureFilter", resourceCulture);
            }
        }

        internal static string Video_AddGrabber
        {
            get
            {
                return ResourceManager.GetString("Video_AddGrabber", resourceCulture);
            }
        }

        internal static string Video_CouldNotCreateCaptureDevice
        {
            get
            {
                return ResourceManager.GetString("Video_CouldNotCreateCaptureDevice", resourceCulture);
            }
        }

        internal static string Video_CouldNotStartVideo
        {
            get
            {
                return ResourceManager.GetString("Video_CouldNotStartVideo", resourceCulture);
            }
        }

        internal static string Video_DirectXNotInstalled
        {
            get
            {
                return ResourceManager.GetString("Video_DirectXNotInstalled", resourceCulture);
            }
        }

        internal static string Video_FailedGetInterfaces
        {
            get
            {
                return ResourceManager.GetString("Video_FailedGetInterfaces", resourceCulture);
            }
        }

        internal static string Video_FailedSetUpVideoWindow
        {
            get
            {
                return ResourceManager.GetString("Video_FailedSetUpVideoWindow", resourceCulture);
            }
        }

        internal static string Video_NoCaptureDeviceSelected
        {
            get
            {
                return ResourceManager.GetString("Video_NoCaptureDeviceSelected", resourceCulture);
            }
        }

        internal static string Video_NoDevices
        {
            get
            {
                return ResourceManager.GetString("Video_NoDevices", resourceCulture);
            }
        }

        internal static string Video_RenderStream
        {
            get
            {
                return ResourceManager.GetString("Video_RenderStream", resourceCulture);
            }
        }

        internal static string Video_RenderStreamGrabber
        {
            get
            {
                return ResourceManager.GetString("Video_RenderStreamGrabber", resourceCulture);
            }
        }

        internal static string Video_SamplegrabberFailed
        {
            get
            {
                return ResourceManager.GetString("Video_SamplegrabberFailed", resourceCulture);
            }
        }

        internal static string Video_SetFilterGraph
        {
            get
            {
                return ResourceManager.GetString("Video_SetFilterGraph", resourceCulture);
            }
        }

        internal static string Video_SetMediaType
        {
            get
            {
                return ResourceManager.GetString("Video_SetMediaType", resourceCulture);
            }
        }

        internal static string Video_SetUpSamplegrabber
        {
            get
            {
                return ResourceManager.GetString("Video_SetUpSamplegrabber", resourceCulture);
            }
        }

        internal static string Video_Title
        {
            get
            {
                return ResourceManager.GetString("Video_Title", resourceCulture);
            }
        }

        internal static string Video_UnknownGrabberMediaFormat
        {
            get
            {
                return ResourceManager.GetString("Video_UnknownGrabberMediaFormat", resourceCulture);
            }
        }
    }
}
