/*
 * Holds label, printer, serial-port and session settings in static fields behind plain get/set
 * properties, so any class reads the latest assigned value without an instance. Setters store
 * whatever they receive, with no validation, conversion or saving. No setup call is needed,
 * because each value exists from first access. The clipboard list and two Form references are
 * likewise shared by every caller.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
    /// <summary>
    /// Process-wide settings kept in static fields. Every caller reads and writes the same values,
    /// and the initializers serve as defaults until something assigns them.
    /// </summary>
    public class csOptions
    {
        private static string labelunit = "Centimetres";
        private static string printertype = "";
        private static double labelwidth = 10.4;
        private static double labelheight = 15;
        private static int comport = 1;
        /// <summary>
        /// Bps is a double while the other serial values are ints, so a caller needing an integer
        /// baud rate must convert it.
        /// </summary>
        private static double bps = 9600;
        private static int databits = 8;
        /// <summary>
        /// Parity and flow control are free text, and their setters accept any string without
        /// checking it against a fixed set of names.
        /// </summary>
        private static string parity = "None";
        private static int stopbits = 1;
        private static string flowcontrol = "None";
        private static int dpi = 203;
        private static double soff = 37.8;

        /// <summary>
        /// ClearClipboard empties whichever list is stored here at the time.
        /// </summary>
        private static ArrayList clipcontent = new ArrayList();

        private static int logLevel = 0;
        private static Boolean dumpmode = false;
        private static string currentLabelFile = "";
        /// <summary>
        /// Both form references are null until assigned, so callers must check for null before
        /// using them.
        /// </summary>
        private static Form programmingForm = null;
        private static Form filehandlerForm = null;
        
        /// <summary>
        /// The setter stores only the reference, so a form closed elsewhere stays referenced here
        /// until another value or null is assigned.
        /// </summary>
        public static Form CurrentFilehandlerForm
        {
            get { return filehandlerForm; }
            set { filehandlerForm = value; }
        }

        public static Form CurrentProgrammingForm
        {
            get { return programmingForm; }
            set { programmingForm = value; }
        }

        /// <summary>
        /// Before any assignment this returns an empty string, not null.
        /// </summary>
        public static string CurrentLabelFile
        {
            get { return currentLabelFile; }
            set { currentLabelFile = value; }
        }

        public static Boolean DumpMode
        {
            get { return dumpmode; }
            set { dumpmode = value; }
        }

        /// <summary>
        /// Within these files only dumpToFile consults this value. logwriter takes its level from
        /// the registry instead.
        /// </summary>
        public static int LogLevel
        {
            get { return logLevel; }
            set { logLevel = value; }
        }

        /// <summary>
        /// The setter replaces the whole list. If it is given null, ClearClipboard throws
        /// NullReferenceException.
        /// </summary>
        public static ArrayList Clipcontent
        {
            // The getter hands out the shared list itself, so items added through it are visible
            // to every caller. A reference taken before the setter runs still points at the old
            // list.
            get { return clipcontent; }
            set { clipcontent = value; }
        }

        public static void ClearClipboard()
        {
            // Clear keeps the same list instance, so references obtained earlier from Clipcontent
            // see it empty.
            clipcontent.Clear();
        }

        public static string Flowcontrol
        {
            get { return flowcontrol; }
            set { flowcontrol = value; }
        }
        public static double Soff
        {

            get { return soff; }
            set { soff = value; }
        }

        public static int Dpi
        {
            get { return dpi; }
            set { dpi = value; }
        }
        public static int Stopbits
        {

            get { return stopbits; }
            set { stopbits = value; }
        }
        public static string Parity
        {
            get { return parity; }
            set { parity = value; }
        }
        public static int Databits
        {
            get { return databits; }
            set { databits = value; }
        }
        public static double Bps
        {
            get { return bps; }
            set { bps = value; }
        }

        public static int Comport
        {
            get { return comport; }
            set { comport = value; }
        }

        public static string PrinterType
        {
            get { return printertype; }
            set { printertype = value; }
        }

        public static string Labelunit
        {
            get { return labelunit; }
            set { labelunit = value; }
        }
        /// <summary>
        /// Width and height have no range check, so zero or negative values are stored as given.
        /// </summary>
        public static double Labelwidth
        {
            get { return labelwidth; }
            set
            {
                labelwidth = value;
            }
        }
        public static double Labelheight
        {
            get { return labelheight; }
            set { labelheight = value; }
        }
    }
}
