/*
 * Reads a solution description from an XML file and compares its version with the installed
 * solution's version. ParseXmlFile must run first, because UpdateRequired reads the serverVersion
 * field that loading fills in. Results come back as a bool. Error text comes back through ref
 * parameters instead of being thrown, and trace output is written only when enabled at
 * construction.
 */
using System;
using System.Xml;

namespace Evveto.Update.Notifier
{
    internal class XmlParser
    {
        /// <summary>
        /// These fields start empty and keep those values unless LoadFile finds matching elements.
        /// Each later load overwrites only the fields it finds.
        /// </summary>
        string serverVersion = String.Empty;
        string solutionName = String.Empty;
        string url = String.Empty;
        string comments = String.Empty;
        DateTime modifiedDate;
        DateTime releaseDate;
        /// <summary>
        /// Set to LoadFile's result, so it shows whether the most recent load succeeded.
        /// </summary>
        bool completed;
        bool stopped;
        bool printTraceInfo;

        public XmlParser(bool printTraceInfo)
        {
            this.printTraceInfo = printTraceInfo;
        }

        /// <summary>
        /// A null input yields the current time. Any text not in the exact yyyyMMddTHHmmss layout
        /// makes XmlConvert throw, and LoadFile catches that, so the whole load fails.
        /// </summary>
        public DateTime ISOToDate(string isoDate)
        {
            if (isoDate == null)
                return DateTime.Now;

            return XmlConvert.ToDateTime(isoDate, "yyyyMMddTHHmmss");
        }

        //------ Properties  
        public string ServerVersion
        {
            get { return serverVersion; }
        }
        public string SolutionName
        {
            get { return solutionName; }
        }
        public string Url
        {
            get { return url; }
        }
        public string Comments
        {
            get { return comments; }
        }
        public DateTime ModifiedDate
        {
            get { return modifiedDate; }
        }
        public DateTime ReleaseDate
        {
            get { return releaseDate; }
        }
        public bool Completed
        {
            get { return completed; }
        }
        public bool Stopped
        {
            get { return stopped; }
            set { stopped = value; }
        }
        //-------
        // Public  

        public void PrintDebug(string text)
        {
            // Output goes through System.Diagnostics.Trace, so it reaches whatever trace listeners
            // are configured.
            if (printTraceInfo)
                System.Diagnostics.Trace.WriteLine(text);
        }
        public bool UpdateRequired(string solutionVersion, ref bool minorUpdate, ref string errorMessage)
        {
            return IsUpdateRequired(solutionVersion, ref minorUpdate, ref errorMessage);
        }
        public bool ParseXmlFile(string xmlPath, ref string errorMessage)
        {
            return LoadFile(xmlPath, ref errorMessage);
        }
        //-------
        // Private  
        private bool LoadFile(string xmlPath, ref string errorMessage)
        {
            PrintDebug("");
            PrintDebug("-> XmlParser.LoadFile() xmlPath: " + xmlPath);

            // Stays false when the root element is not evveto-solution. In that case the method
            // returns false without setting errorMessage.
            bool ret = false;
            XmlTextReader xmldoc = null;
            try
            {
                xmldoc = new XmlTextReader(xmlPath);
                xmldoc.DtdProcessing = DtdProcessing.Ignore;
                xmldoc.MoveToContent();
                string elementName = "";
                //We should have our node <evveto-solution>
                if ((xmldoc.NodeType == XmlNodeType.Element) && (xmldoc.Name == "evveto-solution"))
                {
                    // Loop through the data in the xml file
                    while (xmldoc.Read())
                    {
                        if (xmldoc.NodeType == XmlNodeType.Element)
                        {
                            elementName = xmldoc.Name;
                        }
                        else
                        {
                            if ((xmldoc.NodeType == XmlNodeType.Text) ||
                                (xmldoc.NodeType == XmlNodeType.CDATA))
                            {
                                if (xmldoc.HasValue)
                                {
                                    PrintDebug("-> XmlParser.LoadFile() elementName: " + elementName);
                                    switch (elementName)
                                    {
                                        case "version":
                                            serverVersion = xmldoc.Value;
                                            break;
                                        case "name":
                                            solutionName = xmldoc.Value;
                                            break;
                                        case "url":
                                            url = xmldoc.Value;
                                            break;
                                        case "modified-date":
                                            modifiedDate = ISOToDate(xmldoc.Value);
                                            break;
                                        case "released-date":
                                            releaseDate = ISOToDate(xmldoc.Value);
                                            break;
                                        case "comments":
                                            comments = xmldoc.Value;
                                            break;
                                    }
                                } // if xmldoc.HasValue
                            }  // if (xmldoc.NodeType == XmlNodeType.Text) 
                        } // if (xmldoc.NodeType == XmlNodeType.Element)

                    } // while
                    ret = true;
                } // if ((xmldoc.NodeType== XmlNodeType.Element) && (xmldoc.Name == "evveto-solution"))
            } // try 
            catch (System.Exception e)
            {
                // Any failure, such as a missing file, malformed XML or a bad date, becomes the
                // returned message and a false result.
                errorMessage = e.Message;
                ret = false;
            }
            finally
            {
                // Runs on both success and failure, so the file handle is released before the
                // trace lines below.
                if (xmldoc != null)
                    xmldoc.Close();
            } // finally 
            PrintDebug("-> XmlParser.LoadFile() serverVersion: " + serverVersion);
            PrintDebug("-> XmlParser.LoadFile() solutionName: " + solutionName);
            PrintDebug("-> XmlParser.LoadFile() url: " + url);
            PrintDebug("-> XmlParser.LoadFile() modifiedDate: " + modifiedDate);
            PrintDebug("-> XmlParser.LoadFile() comments: " + comments);
            PrintDebug("<- XmlParser.LoadFile()");
            PrintDebug("");

            completed = ret;


            return ret;
        }

        private bool IsUpdateRequired(string solutionVersion, ref bool minorUpdate, ref string errorMessage)
        {

            PrintDebug("");
            PrintDebug("-> XmlParser.IsUpdateRequired() solutionVersion: " + solutionVersion);
            PrintDebug("-> XmlParser.IsUpdateRequired() serverVersion: " + serverVersion);
            bool ret = false;
            // Cleared before parsing, so a failed parse leaves it false.
            minorUpdate = false;
            try
            {
                // Version throws on empty or malformed strings, for example when no file was
                // loaded and serverVersion is still empty. The catch then sets errorMessage and
                // returns false.
                Version solution = new Version(solutionVersion);
                Version server = new Version(serverVersion);
                ret = (solution.CompareTo(server) < 0);
                if ((solution.Major == server.Major) && (solution.MajorRevision == server.MajorRevision) &&
                 (solution.Minor == server.Minor) && (solution.Build == server.Build))
                {
                    minorUpdate = true;
                }
            }
            catch (System.Exception e)
            {
                // ret keeps its false value, so a parse error is reported as "no update required"
                // plus the message.
                errorMessage = e.Message;
            }
            PrintDebug("<- XmlParser.IsUpdateRequired() returnValue: " + ret.ToString());
            PrintDebug("");
            return ret;

        }
    }

}
