/*
 * Holds start-up settings: a scale mode plus a window width and height. LoadConfiguration reads
 * them from the application's appSettings, and read/write properties expose them.
 */
using System;
using Label.Designer.Controls;

namespace Label_Designer
{
    public class Configuration
    {
        private ScaleMode m_ScaleMode;
        private double m_Width; // start Window width
        private double m_Height; // start window Height

        public void LoadConfiguration()
        {
            // Convert.ToInt32 turns a missing key (null) into 0 and throws FormatException on
            // non-numeric text. The number is cast to ScaleMode without a range check.
            m_ScaleMode = (ScaleMode)Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["ScaleMode"]);
            m_Width = Convert.ToDouble(System.Configuration.ConfigurationSettings.AppSettings["Width"]);
            m_Height = Convert.ToDouble(System.Configuration.ConfigurationSettings.AppSettings["Height"]);
        }

        public void SaveConfiguration()
        {
        }

        #region Properties

        public ScaleMode ScaleMode
        {
            get { return m_ScaleMode; }
            set { m_ScaleMode = value; }
        }

        public double Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public double Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
        #endregion
    }
}
