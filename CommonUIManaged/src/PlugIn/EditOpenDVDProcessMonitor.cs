/*
 * Launches the executable at m_location with the first file path listed in SelectedFiles.xml under
 * the install directory, waits for it to exit, then hands its process name to ContinueWaitForExit.
 * If no install directory is configured, the program starts without arguments. If one is
 * configured but the XML file or a file entry is missing, nothing is started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using CommonUIManaged.Utility;

namespace CommonUIManaged.PlugIn
{
    public class EditOpenDVDProcessMonitor : ProcessMonitor
    {
        public EditOpenDVDProcessMonitor(String location) : base(location) { }

        public override void Monitor()
        {
            try
            {
                string INSTDIR = SettingArgu.BuildSetting_InstallDir;

                string projfilePath = null;
                if (INSTDIR != null && INSTDIR != "")
                {
                    string file = INSTDIR + "\\SelectedFiles.xml";
                    if (File.Exists(file) == false)
                        return;
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(file);
                    // Only the children of the root element are scanned; an XML declaration at
                    // the top of the file is skipped.
                    XmlNode nodeSelections = xmlDocument.DocumentElement;
                    foreach (XmlNode nodeSelection in nodeSelections.ChildNodes)
                    {
                        if (nodeSelection.Name.Equals("file"))
                        {
                            XmlAttributeCollection xmlAttrs = nodeSelection.Attributes;
                            XmlNode xnFilePath = xmlAttrs.GetNamedItem("path");
                            // A file element without a path attribute makes GetNamedItem return
                            // null. The resulting exception is swallowed by the catch below, so
                            // nothing is launched.
                            projfilePath = xnFilePath.Value;
                            break;
                        }
                    }
                    if (projfilePath == null)
                        return;
                }
                Process p = new Process();
                p.StartInfo.FileName = this.m_location;
                p.StartInfo.Arguments = projfilePath != null ? "\"" + projfilePath + "\"" : null;
                p.Start();

                // Read before waiting, since Process.ProcessName throws once the process has
                // exited.
                String pName = p.ProcessName;
                p.WaitForExit();
                ContinueWaitForExit(pName);
            }
            catch (Exception) { }
        }
    }
}
