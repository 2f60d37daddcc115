/*
 * Wraps engine settings from the service so that its name is its string form and its input formats
 * are the accepted extensions, falling back to built-in defaults when constructed with null.
 */
using FCProConvert.ServiceReference1;

namespace FCProConvert
{
    public class EngineSetts
    {
        private EngineSettings engSets;
        public EngineSetts(EngineSettings engineSettings)
        {
            engSets = engineSettings;
        }
        public override string ToString()
        {
            if (engSets == null)
            {
                // Null settings give an empty name instead of throwing.
                return "";
            }
            else
            {
                return engSets.SettingsName;
            }
        }
        public string[] GetExtensions()
        {
            if (engSets == null)
            {
                // Without settings, a fixed extension list is used, written without leading dots;
                // each call builds a new array.
                return new string[] { "doc", "docx", "docm", "rtf", "txt", "xls", 
                    "xlsx", "xlsm", "ppt", "pptx", "pps", "ppsx", "xfdf", "fdf", 
                    "tif", "tiff", "jpg", "jpeg", "png", "bmp", "gif", "zip", "rar", 
                    "7z", "msg", "eml", "pdf", "htm", "html", "mht", "mhtml", "pmtx", 
                    "xml", "dwg", "dxf", "dwf","odt"};
            }
            else
            {
                return engSets.InputFormats;
            }
        }
    }

}
