/*
 * Holds the Virtual RDS settings that a generic XML loader reads from and writes to a file, with
 * attributes that group and describe them for a property grid and hide several from it. Setters
 * enforce ranges: the RDS count depends on satellite mode, the PSN page stays within 0 to 9, and
 * the PSN count and PSN index are kept in step, each setter adjusting the other. Source files are
 * a list of name and path pairs whose defaults come from resources, shown in the grid through a
 * type converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Solbevan.Util.DeviceLink;
using Solbevan.Util.Common;
using System.Xml.Serialization;

namespace Solbevan.Virtual_RDS
{
    /// <summary>
    /// The setting class that will be saved and loaded to and from the file
    /// </summary>
    public class VirtualRdsSettings
    {
        //Serial port options (all can reuse the same link)
        [CategoryAttribute ("Serial Port"), 
        BrowsableAttribute(false)]
        public SerialPortParameters ComSettings
        {
            get { return comSettings; }
            set { comSettings = value; }
        }
        private SerialPortParameters comSettings = new SerialPortParameters();

        #region Global Settings
        [BrowsableAttribute(false), 
        CategoryAttribute("Global Settings"),
        DescriptionAttribute("Rotation time in seconds.")]
        public int Rotation
        {
            get { return rotation; }
            set {
                rotation = value;
            }
        }
        private int rotation = 1;

        [BrowsableAttribute(false),
        CategoryAttribute("Global Settings"),
        DescriptionAttribute("True if you want to use RT.")]
        public Boolean Rt
        {
            get { return rt; }
            set {
                rt = value;
            }
        }
        private Boolean rt = true;

        [BrowsableAttribute(false),
        CategoryAttribute("Global Settings"),
        DescriptionAttribute("True if you want to start automatically.")]
        public Boolean Autostart
        {
            get { return autostart; }
            set
            {
                autostart = value;
            }
        }
        private Boolean autostart = false;

        [BrowsableAttribute(false),
        CategoryAttribute("Global Settings"),
        DescriptionAttribute("True if you want to use Psn.")]
        public Boolean Psn {
            get { return psn; }
            set {
                psn = value;
            }
        }
        private Boolean psn;

        [CategoryAttribute("Global Settings"),
        DescriptionAttribute("The Timerate in milliseconds used to read the text file.")]
        public int Read_Interval
        {
            get { return readInterval; }
            set { readInterval = value; }
        }
        private int readInterval = 5000;

        [BrowsableAttribute(false),
        CategoryAttribute("Global Settings")]
        public List<SourceFile> SourceFiles
        {
            get { return sourceFiles; }
            set { sourceFiles = value; }
        }
        /// <summary>
        /// Starts as an empty list so AddSourceFile can append at once; the public setter can still
        /// replace it.
        /// </summary>
        private List<SourceFile> sourceFiles = new List<SourceFile>();
        #endregion

        #region Satellite Settings
        [CategoryAttribute("Satellite Settings"),
        DescriptionAttribute("Satellite or Local: true = the connection to RDS uses the satellite device; false = local connection to the RDS.")]
        public Boolean Satellite
        {
            get { return satellite; }
            set
            {
                satellite = value;
                // Leaving satellite mode forces the device count back to 1; switching it on again
                // does not restore an earlier count.
                if (!satellite) {
                    nrOfRDS = 1;
                }
            }
        }
        private Boolean satellite = false;

        [CategoryAttribute("Satellite Settings"),
        DescriptionAttribute("Numbers of RDS devices to send the messages. Can be more than 1 only in SATELLITE mode and if the RDS devices are configured with DIFFERENT PASSWORDS. Maximum value 50.")]
        public int RDSs_to_send
        {
            get { return nrOfRDS; }
            set {
                // A count is kept only when satellite is already true and the value is at most 50;
                // otherwise it becomes 1. With satellite false, 5 gives 1; with satellite true, 60
                // gives 1 and 12 gives 12. So Satellite must be set before this property for a
                // count above 1 to stick.
                if (satellite == true && value <= 50) {
                    nrOfRDS = value;
                } else {
                    nrOfRDS = 1;
                }//end if Satellite, value <= 50
            }
        }
        private int nrOfRDS = 1;
        #endregion

        #region Psn Settings
        [CategoryAttribute("PSN Settings"),
        DescriptionAttribute("Psn Pages, value between 0 and 9.")]
        public int Psn_Page
        {
            get { return psnPages; }
            set {
                // Only 0 to 9 is kept; anything else, such as -1 or 12, resets the page to 0
                // rather than keeping the old value.
                if (value > -1 && value < 10)
                {
                    psnPages = value;
                }
                else
                {
                    psnPages = 0;
                }//end if psnPage
            }
        }
        private int psnPages = 0;

        [CategoryAttribute("PSN Settings"),
        DescriptionAttribute("Numbers of Psn Messages, maximum 40.")]
        public int Number_Of_Psn_Msg
        {
            get { return numberOfPsnMsg; }
            set {
                // Values above 40 are dropped and the old count stays. An accepted count is stored
                // before Psn_Index is touched, so that setter finds the sum already equal to
                // TotPsnRows and does not call back here.
                if (value <= 40)
                {
                    if (psnIndex + value == Constants.TotPsnRows)
                    {
                        numberOfPsnMsg = value;
                    }
                    else
                    {
                        numberOfPsnMsg = value;
                        // Moves the index so that index plus count equals TotPsnRows; if that
                        // index would be below 10, Psn_Index ignores it and keeps its old value.
                        Psn_Index = Constants.TotPsnRows - value;
                    }//end if psnIndex
                }//end if value
            }
        }
        private int numberOfPsnMsg = 40;

        [CategoryAttribute("PSN Settings"),
        DescriptionAttribute("Psn Index, minimum 10.")]
        public int Psn_Index
        {
            get { return psnIndex; }
            set {
                // Values below 10 are dropped. As in Number_Of_Psn_Msg, the new index is stored
                // first, so the count setter sees a matching sum and the two setters stop after
                // one round.
                if (value >= 10)
                {
                    if (value + numberOfPsnMsg == Constants.TotPsnRows)
                    {
                        psnIndex = value;
                    }
                    else
                    {
                        psnIndex = value;
                        // If TotPsnRows minus the index is above 40, the count setter ignores it
                        // and the count stays unchanged.
                        Number_Of_Psn_Msg = Constants.TotPsnRows - value;
                    }//end if numberOfPsnMsg
                }//end if value
            }
        }
        private int psnIndex = 10;

        #endregion

        #region Load and save
        /// <summary>
        /// Delegates to the generic XmlLoader for this type; SaveToFile and DefaultFilePath go
        /// through the same loader.
        /// </summary>
        public static VirtualRdsSettings Load(string xmlFilePath)
        {
            return XmlLoader<VirtualRdsSettings>.Load(xmlFilePath);
        }

        public void SaveToFile(string xmlFilePath)
        {
            XmlLoader<VirtualRdsSettings>.SaveToFile(this, xmlFilePath);
        }
        public static string DefaultFilePath
        {
            get { return XmlLoader<VirtualRdsSettings>.DefaultFilePath; }
        }

        #endregion
        #region add source file
        /// <summary>
        /// Appends an entry that carries SourceFile's defaults: the resource device name and the
        /// resource file name under the current directory.
        /// </summary>
        public void AddSourceFile()
        {
            SourceFile s = new SourceFile();
            sourceFiles.Add(s);
        }

        public void AddSourceFile(String name, String path)
        {
            SourceFile s = new SourceFile();
            // An empty name or path keeps that field's default; a null argument throws a
            // NullReferenceException when Length is read.
            if(name.Length > 0) {
                s.Name = name;
            }
            if(path.Length > 0) {
                s.Path = path;
            }
            sourceFiles.Add(s);
        }
       #endregion
    }//end class

    #region SourceFileConverter
    /// <summary>
    /// Lets a property grid expand a SourceFile and show it with a fixed label.
    /// </summary>
    public class SourceFileConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Reports support for converting to SourceFile itself; every other target type is left
            // to the base converter.
            if (destinationType == typeof(SourceFile))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only a SourceFile converted to string is handled here, always as the text "Source
            // File", whatever its name or path.
            if (destinationType == typeof(string) && value is SourceFile)
            {
                return "Source File";
            }//end if string
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    [TypeConverter(typeof(SourceFileConverter)), 
    Description("Expand to see the Source File for the application.")]
    public class SourceFile : ICloneable
    {

        [Description("Rds device name.")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name = Properties.Resources.RDS_device_str;
        
        [Description("Rds.txt file Path.")]
        public string Path
        {
            get { return path; }
            set { path = value; }
        }
        /// <summary>
        /// Computed from the current directory when each instance is constructed, and joined by
        /// plain concatenation rather than Path.Combine, so any separator must come from the
        /// resource string.
        /// </summary>
        private string path = Directory.GetCurrentDirectory() + Properties.Resources.RdsTxtFileName_str;
        #region ICloneable Members
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy; both fields are immutable strings, so changing
            // the clone's Name or Path leaves the original unchanged.
            return this.MemberwiseClone();
        }

        #endregion
    }
    #endregion
}//fineNamespace
