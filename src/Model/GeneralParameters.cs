/*
 * Holds the application's fixed names, file-dialog filters and message-box tokens, and finds the
 * folder where session files are kept. InitialFilesPath joins the entry assembly's directory with
 * SaveDirName and creates that folder if it is missing. Callers can therefore use it as a dialog
 * start folder or as a path prefix without checking that it exists.
 */
using System.IO;
using System.Reflection;

namespace ApneaStaticTrainer.Model
{
    public class GeneralParameters
    {


        public static string SaveDirName
        {
            get { return "Save"; }
        }

        public static string SaveHistoryFileName
        {
            get { return "History.shv"; }
        }
        public static string DefaultSessionFileName
        {
            get { return "Default.sav"; }
        }
        /// <summary>
        /// Each filter is a description and a pattern separated by '|', the format that file
        /// dialogs read.
        /// </summary>
        public static string SessionFileDialogFilter
        {
            get { return "Session Save Files(*.sav)|*.sav"; }
        }

        public static string Mp3FileDialogFilter
        {
            get { return "Mp3 Files(*.mp3)|*.mp3"; }
        }
        

        public static string InformationMessageBoxToken = "_informationMessageBox";
        public static string ErrorMessageBoxToken = "_errorMessageBox";
        public static string YesNoMessageBoxToken = "yesNoMessageBox";

        public static double SliderMaxLengthCoeff
        {
            get
            {
                return 3.0 / 2.0;
            }
        }

        public static string InitialFilesPath
        {
            get
            {
                // Location is the full path of the running executable, so the next line yields the
                // folder it was started from.
                var location = Assembly.GetEntryAssembly().Location;
                var directory = Path.GetDirectoryName(location);
                var savePath = Path.Combine(directory, SaveDirName);
                // This runs on every read of the property, not only the first.
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }

                return savePath;
            }
        }
    }
    
}
